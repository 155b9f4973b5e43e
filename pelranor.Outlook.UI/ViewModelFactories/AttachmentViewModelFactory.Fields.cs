/*
 * Declares the attachment view model factory's logger and file handler as readonly, so only a
 * constructor can set them.
 */
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using pelranor.Outlook.UI.ViewModels;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    public partial class AttachmentViewModelFactory : IAttachmentViewModelFactory<AttachmentViewModel>
    {
        private readonly ILogger logger;

        private readonly FileHandler fileHandler;
    }
}
