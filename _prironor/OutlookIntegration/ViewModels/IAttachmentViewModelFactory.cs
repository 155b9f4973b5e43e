using Microsoft.Office.Interop.Outlook;

namespace _prironor.OutlookIntegration.ViewModels
{
    /// <summary>
    ///     Provides a an instance of the factory for the specified navigation context type.
    /// </summary>
    /// <typeparam name="TAttachmentViewModel"></typeparam>
    public interface IAttachmentViewModelFactory<TAttachmentViewModel> where TAttachmentViewModel : AttachmentViewModelBase
    {
        /// <summary>
        ///     Creates an instance of a AttachmentViewModel.
        /// </summary>
        /// <param name="attachment">Attachment to be issued by the creation of view model.</param>
        /// <returns>AttachmentViewModel.</returns>
        TAttachmentViewModel Create(Attachment attachment);
    }
}
