/*
 * Marks every attachment as selected for archiving as soon as its view model is built. All other
 * behaviour comes from the base attachment view model.
 */
using System.Linq.Expressions;
using _prironor.ApplicationExtensions.Logging;
using pelranor.Outlook.Common.ViewModels;
using Microsoft.Office.Interop.Outlook;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;

namespace pelranor.Outlook.UI.ViewModels
{
    public class AttachmentViewModel : AttachmentViewModelBase, IAttachmentViewModel
    {
        public AttachmentViewModel(Attachment attachment, ILogger logger, FileHandler fileHandler) : base(attachment, logger, fileHandler)
        {
            this.IsSelectedForArchiving = true;
        }
    }
}
