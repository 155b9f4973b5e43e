using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace _prironor.OutlookIntegration.ViewModels
{
    /// <summary>
    ///     Represents an email with it's attachments.
    /// </summary>
    public interface IMailItemViewModelBase<TAttachmentViewModel> where TAttachmentViewModel : IAttachmentViewModelBase
    {
        /// <summary>
        ///     Gets the SMTP address of the sender.
        /// </summary>
        string SenderMailAddress { get; }

        /// <summary>
        ///     Gets the SMTP addresses of the receivers.
        /// </summary>
        IEnumerable<string> ReceiverMailAddresses { get; }

        /// <summary>
        ///     Gets the direction of the mail (incoming - outgoing).
        /// </summary>
        MailItemDirection Direction { get; }

        /// <summary>
        ///     Gets the time of sending the mail as UTC.
        /// </summary>
        System.DateTime SentDate { get; }

        /// <summary>
        ///     Gets the body of the message as plain text.
        /// </summary>
        string BodyAsText { get; }

        /// <summary>
        ///     Gets the checksum of the mailitem content (already cached from persistance layer).
        /// </summary>
        string CheckSum { get; }

        /// <summary>
        ///     Gets the mime-type of the body content.
        /// </summary>
        string MimeType { get; }

        /// <summary>
        ///     Gets the mail content.
        /// </summary>
        byte[] ContentAttachmentData { get; }

        /// <summary>
        ///     Gets the file-type of the mail content.
        /// </summary>
        EmailContentExportFileType ContentFileType { get; set; }

        /// <summary>
        ///     Gets the email attachments.
        /// </summary>
        ICollection<TAttachmentViewModel> Attachments { get; }

        /// <summary>
        ///     Gets the unique filename  of the mail content.
        /// </summary>
        string ContentFileName { get; }

        /// <summary>
        /// Gets or sets the class of the mail item, as in the Outlook MessageClass property.
        /// </summary>
        string MessageClass { get; set; }
        string Subject { get; }
        /// <summary>
        /// Sets a custom property on the mail item; by default it is kept out of the printed
        /// property list.
        /// </summary>
        void SetUserProperty(string propertyName, string value, bool suppressFromPropertyPrinting = true);

        /// <summary>
        /// Gets or sets whether the mail is selected for archiving, apart from the selection of
        /// each attachment.
        /// </summary>
        bool IsSelectedForArchiving { get; set; }
        /// <summary>
        /// Gets or sets the overall error text of the mail item.
        /// </summary>
        string Error { get; set; }
        bool HasErrors { get; }
        /// <summary>
        /// Returns the error text recorded for the named property, for WPF binding validation.
        /// </summary>
        string this[string propertyName] { get; }
        /// <summary>
        /// Records an error or, with isWarning set, a warning for the named property.
        /// </summary>
        void AddError(string propertyName, string error, bool isWarning);
        void RemoveError(string propertyName, string error);
        void ClearErrors();
        /// <summary>
        /// Raised when the recorded errors change.
        /// </summary>
        event Action ErrorsChanged;
        event PropertyChangedEventHandler PropertyChanged;
    }
}
