/*
 * Base view model for one Outlook mail item being archived. It reads addresses, direction, UTC
 * send date and subject from the wrapped MailItem. It produces the content bytes by saving the
 * item in ContentFileType format to a temporary file, reading the file back and deleting it.
 * Checksum and MIME type derive from those bytes. Attachment view models come from the factory on
 * first access, and their PropertyChanged events go to the derived class's handler. Setting
 * MessageClass or a user property saves the item at once.
 */
using _prironor.OutlookIntegration.Services;
using _prironor.WpfExtensions.ViewModels;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using _prironor.ApplicationExtensions.Logging;
using Exception = System.Exception;
using Category = _prironor.ApplicationExtensions.Logging.Category;

namespace _prironor.OutlookIntegration.ViewModels
{
    public abstract class MailItemViewModelBase<TAttachmentViewModel> : BaseViewModel, IMailItemViewModelBase<TAttachmentViewModel>
        where TAttachmentViewModel : AttachmentViewModelBase, IAttachmentViewModelBase
    {
        #region Constants

        public const string PrSmtpAddress = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

        /// <summary>
        /// Expanded on each content export. The directory is never created here, so it must already
        /// exist or the export throws.
        /// </summary>
        public const string TempContentFileDirectory = @"%LocalAppData%\Edoka.Outlook.AddIn";

        #endregion

        #region Fields

        /// <summary>
        /// Undefined marks the value as not yet computed; Direction fills it in on first read and
        /// keeps it.
        /// </summary>
        private MailItemDirection direction;

        /// <summary>
        /// Stays null until an export succeeds, so a failed export is retried on the next read.
        /// </summary>
        private byte[] contentAttachmentData;

        private FileHandler fileHandler;

        private List<TAttachmentViewModel> attachments;

        private IAttachmentViewModelFactory<TAttachmentViewModel> attachmentViewModelFactory;

        private bool isSelectedForArchiving;

        #endregion

        #region Constructors

        public MailItemViewModelBase(
            MailItem mailItem,
            ILogger logger,
            FileHandler fileHandler,
            IAttachmentViewModelFactory<TAttachmentViewModel> attachmentViewModelFactory)
        {
            if (mailItem == null)
                throw new ArgumentNullException(nameof(mailItem));

            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            if (fileHandler == null)
                throw new ArgumentNullException(nameof(fileHandler));

            if (attachmentViewModelFactory == null)
                throw new ArgumentNullException(nameof(attachmentViewModelFactory));

            this.MailItem = mailItem;
            this.Logger = logger;
            this.fileHandler = fileHandler;
            this.attachmentViewModelFactory = attachmentViewModelFactory;
            this.direction = MailItemDirection.Undefined;
        }

        protected MailItem MailItem { get; private set; }

        #endregion

        #region Public Members

        /// <summary>
        /// File name the content is saved under inside the temporary directory. Path.Combine
        /// returns it unchanged if it is a rooted path.
        /// </summary>
        public abstract string ContentFileName { get; }

        /// <summary>
        /// GetSMTPAddress throws ArgumentNullException when the item has no Sender entry.
        /// </summary>
        public string SenderMailAddress => this.GetSMTPAddress(this.MailItem.Sender);

        public IEnumerable<string> ReceiverMailAddresses
        {
            // Addresses are resolved one recipient at a time as the caller enumerates. A recipient
            // without an AddressEntry throws partway through the enumeration.
            get
            {
                foreach (var recipient in this.MailItem.Recipients)
                    yield return this.GetSMTPAddress((recipient as Recipient).AddressEntry);
            }
        }

        public MailItemDirection Direction
        {
            get
            {
                // Computed at most once per instance, so later changes to ReceivedByName are not
                // seen.
                if (this.direction == MailItemDirection.Undefined)
                {
                    // An item with no or an empty ReceivedByName counts as sent by the user, otherwise
                    // as received.
                    this.direction = string.IsNullOrEmpty(this.MailItem.ReceivedByName)
                        ? MailItemDirection.Outbound
                        : MailItemDirection.Inbound;
                }
                return this.direction;
            }
        }

        public DateTime SentDate
        {
            get
            {
                // ToUniversalTime treats a Local or Unspecified value as local time and shifts it
                // by the machine's UTC offset.
                return this.MailItem.SentOn.ToUniversalTime();
            }
        }

        /// <summary>
        /// Example: Type "EX" with an Exchange user or remote user entry returns the ExchangeUser's
        /// PrimarySmtpAddress. "EX" with any other user type reads the PrSmtpAddress property. Any
        /// other Type, such as "SMTP", returns Address as stored.
        /// </summary>
        private string GetSMTPAddress(AddressEntry addressEntry)
        {
            if (addressEntry == null)
                throw new ArgumentNullException(nameof(addressEntry));

            if (addressEntry.Type == "EX")
            {
                this.Logger.Log("GetSenderSMTPAddress: Sender Email Type is Exchange.", Category.Debug, Priority.Low);
                if (addressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeUserAddressEntry
                    || addressEntry.AddressEntryUserType == OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
                {
                    var exchangeUser = addressEntry.GetExchangeUser();
                    if (exchangeUser != null)
                    {
                        this.Logger.Log($"GetSenderSMTPAddress: Use ExchangeUser PrimarySMTPAddress \"{exchangeUser.PrimarySmtpAddress}\".", Category.Debug, Priority.Low);
                        return exchangeUser.PrimarySmtpAddress;
                    }
                }
                else
                {
                    this.Logger.Log($"GetSenderSMTPAddress: Use SMTP Address \"{addressEntry.PropertyAccessor.GetProperty(PrSmtpAddress) as string}\".", Category.Debug, Priority.Low);
                    return addressEntry.PropertyAccessor.GetProperty(PrSmtpAddress) as string;
                }
            }
            else
            {
                this.Logger.Log($"GetSenderSMTPAddress: Use Non-Exchange Sender Address \"{addressEntry.Address}\".", Category.Debug, Priority.Low);
                return addressEntry.Address;
            }
            // Reached only for an Exchange user entry whose GetExchangeUser returns null.
            return null;
        }

        public string BodyAsText => this.MailItem.Body;

        /// <summary>
        /// The first read of CheckSum or MimeType triggers the disk export through
        /// ContentAttachmentData.
        /// </summary>
        public string CheckSum => this.fileHandler.ComputeCheckSum(this.ContentAttachmentData);

        /// <summary>
        /// Builds a sample name from the content type, so olMSG gives "sample.msg" and olHTML gives
        /// "sample.html". An unlisted type throws InvalidEnumArgumentException.
        /// </summary>
        public string MimeType => this.fileHandler.DetectMimeType(this.ContentAttachmentData, $"sample{this.GetExtensions(this.ContentFileType)}");

        public byte[] ContentAttachmentData
        {
            get
            {
                // The cache is not cleared when ContentFileType changes, so once filled it keeps
                // returning the bytes of the first export.
                if (this.contentAttachmentData == null)
                {
                    this.contentAttachmentData = this.CreateContentAttachmentData();
                }

                return this.contentAttachmentData;
            }
        }

        private byte[] CreateContentAttachmentData()
        {
            var tmpDirPath = Environment.ExpandEnvironmentVariables(TempContentFileDirectory);
            if (!Directory.Exists(tmpDirPath))
            {
                this.Logger.Log("Directory " + tmpDirPath + " doesn't exist. Temporary saving of email content can not be done.", Category.Exception, Priority.High);
                throw new Exception("Directory " + tmpDirPath + " doesn't exist. Temporary saving of email content can not be done.");
            }

            // GetExtensions throws for any type it doesn't list, so such a type fails here before
            // anything is written.
            var extensions = this.GetExtensions(this.ContentFileType);
            // Maps by member name, ignoring case: olMSG becomes "olMSG" and parses to
            // OlSaveAsType.olMSG. A name with no OlSaveAsType counterpart makes Enum.Parse throw
            // ArgumentException.
            var outlookSaveType = (OlSaveAsType)Enum.Parse(typeof(OlSaveAsType), this.ContentFileType.ToString(), true);
            var tmpFilename = this.ContentFileName;
            var tmpFullPath = Path.Combine(tmpDirPath, tmpFilename);
            this.Logger.Log("Creating email content temporary file: " + tmpFullPath, Category.Debug, Priority.Medium);

            try
            {
                this.MailItem.SaveAs(tmpFullPath, outlookSaveType);
            }
            catch (Exception ex)
            {
                // Logs a fixed message and then the exception message; the rethrow keeps the
                // original stack trace.
                this.Logger.Log("Could not save temporary email content file", Category.Exception, Priority.High);
                this.Logger.Log(ex.Message, Category.Exception, Priority.High);
                throw;
            }

            byte[] bytes;

            try
            {
                bytes = File.ReadAllBytes(tmpFullPath);
            }
            catch (Exception ex)
            {
                this.Logger.Log("Could not read bytes from temporary email content file", Category.Exception, Priority.High);
                this.Logger.Log(ex.Message, Category.Exception, Priority.High);
                // The file is removed before the rethrow. If the delete itself throws, its
                // exception replaces the read error.
                File.Delete(tmpFullPath);
                throw;
            }

            // Not reached when saving or reading fails; a failed read deletes the file above.
            File.Delete(tmpFullPath);
            this.Logger.Log("Deleted email content temporary file: " + tmpFullPath, Category.Debug, Priority.Medium);

            return bytes;
        }

        /// <summary>
        /// Chooses both the Outlook save format and the extension used for MIME detection. Set it
        /// before the first content read, because the exported bytes are cached.
        /// </summary>
        public EmailContentExportFileType ContentFileType { get; set; }

        /// <summary>
        /// Returns the extension with its dot; olMSG and olMSGUnicode both map to ".msg".
        /// </summary>
        private string GetExtensions(EmailContentExportFileType contentFileType)
        {
            switch (contentFileType)
            {
                case EmailContentExportFileType.olTXT: return ".txt";
                case EmailContentExportFileType.olRTF: return ".rtf";
                case EmailContentExportFileType.olTemplate: return ".oft";
                case EmailContentExportFileType.olMSG: return ".msg";
                case EmailContentExportFileType.olDoc: return ".doc";
                case EmailContentExportFileType.olHTML: return ".html";
                case EmailContentExportFileType.olVCard: return ".vcf";
                case EmailContentExportFileType.olVCal: return ".vcs";
                case EmailContentExportFileType.olICal: return ".ics";
                case EmailContentExportFileType.olMSGUnicode: return ".msg";
                case EmailContentExportFileType.olMHTML: return ".mht";
                default: throw new InvalidEnumArgumentException(); // ok, no Exception-design but ok in our case
            }
        }

        public ICollection<TAttachmentViewModel> Attachments
        {
            get
            {
                // Built once from the item's attachments, and callers get this list itself, not a
                // copy.
                if (this.attachments == null)
                {
                    this.attachments = new List<TAttachmentViewModel>();
                    foreach (Attachment attDef in this.MailItem.Attachments)
                    {
                        TAttachmentViewModel att = this.attachmentViewModelFactory.Create(attDef);
                        this.attachments.Add(att);
                        // Routes each attachment view model's PropertyChanged, such as
                        // IsSelectedForArchiving, to the derived class's handler.
                        att.PropertyChanged += this.AttachmentViewModelPropertyChangedHandler;
                    }
                }
                return this.attachments;
            }
        }

        protected abstract void AttachmentViewModelPropertyChangedHandler(object sender, PropertyChangedEventArgs e);

        protected _prironor.ApplicationExtensions.Logging.ILogger Logger
        {
            get;
            private set;
        }

        public string MessageClass
        {
            get
            {
                return this.MailItem.MessageClass;
            }
            set
            {
                this.MailItem.MessageClass = value;
                // Each set calls Save on the mail item immediately.
                this.MailItem.Save();
            }
        }



        /// <summary>
        /// Adds a text user property, also to the folder fields because the third Add argument is
        /// true. It then fetches the property back by name, sets its value, optionally clears a
        /// print flag and saves the item.
        /// </summary>
        public void SetUserProperty(string propertyName, string value, bool suppressFromPropertyPrinting = true)
        {
            var userProperties = this.MailItem.UserProperties;
            userProperties.Add(propertyName, OlUserPropertyType.olText, true, OlUserPropertyType.olText);
            var userProperty = userProperties[propertyName];
            userProperty.Value = value;
            if (suppressFromPropertyPrinting)
                this.SuppressUserPropertyPrinting(userProperty);
            this.MailItem.Save();
        }

        /// <summary>
        /// Reads the value at dispatch ID 107 by late binding, clears the DisablePropertyPrineValue
        /// bit and writes the value back. Example: 7 becomes 7 &amp; ~4 = 3, and 3 stays 3.
        /// </summary>
        private void SuppressUserPropertyPrinting(UserProperty userProperty)
        {
            // use late binding because this functionality not exposed

            if (userProperty != null)
            {
                // Any failure in reading, parsing or writing is swallowed, so SetUserProperty
                // still saves the item with the flag as it was.
                try
                {
                    const long DisableFlagDef = 107L;
                    const long DisablePropertyPrineValue = 4L;
                    // Produces "[DispID=107]", the name form that InvokeMember uses to address a
                    // COM member by dispatch ID.
                    var propName = string.Format("[DispID={0}]", DisableFlagDef);

                    var objType = userProperty.GetType();
                    var disableVal = long.Parse(objType.InvokeMember(propName,
                        BindingFlags.GetProperty, null, userProperty, null).ToString());

                    disableVal &= ~DisablePropertyPrineValue;
                    var args = new object[1] { disableVal };
                    objType.InvokeMember(propName, BindingFlags.SetProperty, null, userProperty, args);

                }
                catch
                {
                }
            }
        }

        public string Subject => this.MailItem.Subject;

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
        /// The explicit interface members forward to the inherited error members of the same name.
        /// </summary>
        string IMailItemViewModelBase<TAttachmentViewModel>.Error
        {
            get { return this.Error; }
            set
            {
                this.Error = value;
            }
        }

        void IMailItemViewModelBase<TAttachmentViewModel>.AddError(string propertyName, string error, bool isWarning)
        {
            this.AddError(propertyName, error, isWarning);
        }

        void IMailItemViewModelBase<TAttachmentViewModel>.RemoveError(string propertyName, string error)
        {
            this.RemoveError(propertyName, error);
        }

        event System.Action IMailItemViewModelBase<TAttachmentViewModel>.ErrorsChanged
        {
            add { this.ErrorsChanged += value; }
            remove { this.ErrorsChanged -= value; }
        }
        #endregion
    }
}
