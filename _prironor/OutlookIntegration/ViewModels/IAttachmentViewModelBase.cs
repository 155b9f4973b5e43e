using System;
using System.ComponentModel;

namespace _prironor.OutlookIntegration.ViewModels
{
    /// <summary>
    ///     Represents an attachment of an <see cref="IMailItemViewModelBase{TAttachmentViewModel}" />.
    /// </summary>
    public interface IAttachmentViewModelBase
    {
        /// <summary>
        ///     Gets the checksum of the attachment data.
        /// </summary>
        string CheckSum { get; }

        /// <summary>
        ///     Gets the MIME-type of the attachment data.
        /// </summary>
        string MimeType { get; }

        /// <summary>
        ///     Gets the attachment data as a byte-array.
        /// </summary>
        byte[] AttachmentData { get; }

        /// <summary>
        ///     Gets the filename of the attachment.
        /// </summary>
        string OriginalFileName { get; }

        /// <summary>
        ///     Gets or sets whether the attachment is selected for archiving.
        /// </summary>
        bool IsSelectedForArchiving { get; set; }

        /// <summary>
        /// Gets or sets the overall error text of the attachment.
        /// </summary>
        string Error { get; set; }

        /// <summary>
        /// True while at least one error is recorded.
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Returns the error text recorded for the named property, the pattern WPF binding
        /// validation reads.
        /// </summary>
        string this[string propertyName] { get; }

        /// <summary>
        /// Records an error for the named property; isWarning marks it as a warning rather than an
        /// error.
        /// </summary>
        void AddError(string propertyName, string error, bool isWarning);

        /// <summary>
        /// Removes one recorded error text from the named property.
        /// </summary>
        void RemoveError(string propertyName, string error);

        void ClearErrors();

        /// <summary>
        /// Raised when the recorded errors change.
        /// </summary>
        event Action ErrorsChanged;

        /// <summary>
        /// Raised when a property value changes, so bound views refresh.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
    }
}
