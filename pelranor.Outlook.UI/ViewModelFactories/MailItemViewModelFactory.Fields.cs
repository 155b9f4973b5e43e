/*
 * Declares the mail item view model factory's readonly dependencies: a logger, a file handler, a
 * factory for attachment view models of the same type its own interface names, and the resource
 * service.
 */
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.UI.ViewModels;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    public partial class MailItemViewModelFactory : IMailItemViewModelFactory<MailItemViewModel, AttachmentViewModel>
    {
        private readonly ILogger logger;

        private readonly FileHandler fileHandler;

        private readonly IAttachmentViewModelFactory<AttachmentViewModel> attachmentViewModelFactory;

        private readonly IGetResourceService resourceService;
    }
}
