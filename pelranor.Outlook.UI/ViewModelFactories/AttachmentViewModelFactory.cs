/*
 * Builds AttachmentViewModel instances for Outlook attachments. Each gets the logger and file
 * handler checked once in the constructor, so every created view model shares those same two
 * instances.
 */
using System;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Services;
using Microsoft.Office.Interop.Outlook;
using pelranor.Outlook.UI.ViewModels;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    public partial class AttachmentViewModelFactory
    {
        public AttachmentViewModelFactory(ILogger logger, FileHandler fileHandler)
        {
            // Both dependencies are rejected up front, so Create never passes a null to a view
            // model.
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (fileHandler == null)
            {
                throw new ArgumentNullException("fileHandler");
            }
            
            this.logger = logger;
            this.fileHandler = fileHandler;
        }

        /// <summary>
        /// The attachment itself is not checked here and goes to the view model as given.
        /// </summary>
        public AttachmentViewModel Create(Attachment attachment)
        {
            return new AttachmentViewModel(attachment, this.logger, this.fileHandler);
        }
    }
}
