/*
 * Builds MailItemViewModel instances for Outlook mail items. All four dependencies are checked for
 * null once in the constructor and then shared by every view model it creates. The attachment
 * factory it holds lets each mail view model build its own attachment view models.
 */
using System;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using Microsoft.Office.Interop.Outlook;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.UI.ViewModels;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    public partial class MailItemViewModelFactory
    {
        /// <summary>
        /// Each null argument throws ArgumentNullException naming that parameter, checked in
        /// declaration order, so the first null one is reported.
        /// </summary>
        public MailItemViewModelFactory(ILogger logger, FileHandler fileHandler, IAttachmentViewModelFactory<AttachmentViewModel> attachmentViewModelFactory, IGetResourceService resourceService)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (fileHandler == null)
            {
                throw new ArgumentNullException("fileHandler");
            }

            if (attachmentViewModelFactory == null)
            {
                throw new ArgumentNullException("attachmentViewModelFactory");
            }

            if (resourceService == null)
            {
                throw new ArgumentNullException("resourceService");
            }
            
            this.logger = logger;
            this.fileHandler = fileHandler;
            this.attachmentViewModelFactory = attachmentViewModelFactory;
            this.resourceService = resourceService;
        }

        /// <summary>
        /// The mail item is passed on unchecked. The view model's constructor tolerates a null
        /// sending account but relies on the base class for the item itself.
        /// </summary>
        public MailItemViewModel Create(MailItem mailItem)
        {
            return new MailItemViewModel(mailItem, this.logger, this.fileHandler, this.attachmentViewModelFactory, this.resourceService);
        }
    }
}
