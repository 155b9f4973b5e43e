/*
 * Keeps a fixed resource service and the value behind the selected receiver address.
 */
using pelranor.Outlook.Common.Services;

namespace pelranor.Outlook.UI.ViewModels
{
    public partial class MailItemViewModel
    {
        private readonly IGetResourceService resourceService;

        private string selectedReceiverEmailAddress;
    }
}
