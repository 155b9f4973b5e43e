using Microsoft.Office.Interop.Outlook;

namespace _prironor.OutlookIntegration.ViewModels
{
    /// <summary>
    ///     Provides a an instance of the factory for the specified navigation context type.
    /// </summary>
    /// <typeparam name="TMailItemViewModel"></typeparam>
    /// <typeparam name="TAttachmentViewModel"></typeparam>
    public interface IMailItemViewModelFactory<TMailItemViewModel, TAttachmentViewModel> where TMailItemViewModel : MailItemViewModelBase<TAttachmentViewModel>
        where TAttachmentViewModel : AttachmentViewModelBase
    {
        /// <summary>
        ///     Creates an instance of the navigation context.
        /// </summary>
        /// <param name="mailItem">MailItem to be issued by the creation of view model.</param>
        /// <returns>MailItemViewModel.</returns>
        TMailItemViewModel Create(MailItem mailItem);
    }
}
