/*
 * Base view model that wraps one Outlook attachment for archiving. It reads the attachment's raw
 * bytes once through the MAPI property accessor and caches them. Checksum and MIME type come from
 * those bytes through FileHandler. A selection flag raises PropertyChanged, which
 * MailItemViewModelBase hands to its derived handler. The interface's error members forward to the
 * inherited ones.
 */
using _prironor.OutlookIntegration.Services;
using _prironor.WpfExtensions.ViewModels;
using System;
using Microsoft.Office.Interop.Outlook;

namespace _prironor.OutlookIntegration.ViewModels
{
    public abstract class AttachmentViewModelBase : BaseViewModel, IAttachmentViewModelBase
    {
        #region Fields

        /// <summary>
        /// Msg property for attachments
        /// </summary>
        public const string AttachmenAsByteArrayProperty = "http://schemas.microsoft.com/mapi/proptag/0x37010102";

        /// <summary>
        /// Null until AttachmentData is first read, after which it holds the bytes for the lifetime
        /// of this object.
        /// </summary>
        private byte[] attachmentData;

        private readonly FileHandler fileHandler;

        private bool isSelectedForArchiving;

        #endregion

        #region Constructors

        /// <summary>
        /// Each argument is required, and a null one throws ArgumentNullException before any state
        /// is set.
        /// </summary>
        public AttachmentViewModelBase(
            Attachment attachment,
            _prironor.ApplicationExtensions.Logging.ILogger logger, FileHandler fileHandler)
        {
            if (attachment == null)
                throw new ArgumentNullException("attachment");

            if (logger == null)
                throw new ArgumentNullException("logger");

            if (fileHandler == null)
                throw new ArgumentNullException("fileHandler");

            this.Attachment = attachment;
            this.Logger = logger;
            this.fileHandler = fileHandler;
        }

        #endregion

        #region Properties

        protected Attachment Attachment
        {
            get;
            private set;
        }

        protected _prironor.ApplicationExtensions.Logging.ILogger Logger
        {
            get;
            private set;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Rehashed on every read, and the first read also triggers the byte load.
        /// </summary>
        public string CheckSum
        {
            get
            {
                return this.fileHandler.ComputeCheckSum(this.AttachmentData);
            }
        }

		/// <summary>
		/// Sniffed from the cached bytes on every read.
		/// </summary>
		public string MimeType
        {
            get
            {
                return this.fileHandler.DetectMimeType(this.AttachmentData, this.OriginalFileName);
            }
        }

        public byte[] AttachmentData
        {
            get
            {
                // If GetData returns null, nothing is cached and the next read asks Outlook again.
                return this.attachmentData ?? (this.attachmentData = GetData());
            }
        }
        private byte[] GetData()
        {
            // Reads the attachment contents by MAPI property tag, so no temporary file is written.
            return this.Attachment.PropertyAccessor.GetProperty(AttachmenAsByteArrayProperty);
        }

        public string OriginalFileName
        {
            get
            {
                return this.Attachment.FileName;
            }
        }

        /// <summary>
        /// Each set raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool IsSelectedForArchiving
        {
            get
            {
                return this.isSelectedForArchiving;
            }
            set
            {
                this.isSelectedForArchiving = value;
                this.RaisePropertyChanged(() => this.IsSelectedForArchiving);
            }
        }

        /// <summary>
        /// The explicit interface members forward to the inherited members of the same name.
        /// </summary>
        string IAttachmentViewModelBase.Error
        {
            get { return this.Error; }
            set
            {
                this.Error = value;
            }
        }

        void IAttachmentViewModelBase.AddError(string propertyName, string error, bool isWarning)
        {
            this.AddError(propertyName, error, isWarning);
        }

        void IAttachmentViewModelBase.RemoveError(string propertyName, string error)
        {
            this.RemoveError(propertyName, error);
        }

        event System.Action IAttachmentViewModelBase.ErrorsChanged
        {
            add { this.ErrorsChanged += value; }
            remove { this.ErrorsChanged -= value; }
        }

        #endregion
    }
}
