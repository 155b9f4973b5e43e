/*
 * Adapts an Outlook mail item for archiving. It preselects the item and picks a receiver address,
 * preferring the sending account's SMTP address. A validation error on ReceiverMailAddresses
 * tracks whether any receiver is selected, and its text comes from the resource service. Three
 * methods switch the item's message class among plain, in-progress and archived states. Explicit
 * interface members forward Attachments, Error, AddError and RemoveError to the base-class
 * versions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using Microsoft.Office.Interop.Outlook;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.ViewModels;

namespace pelranor.Outlook.UI.ViewModels
{
    public partial class MailItemViewModel : MailItemViewModelBase<AttachmentViewModel>, IMailItemViewModel
    {
        /// <summary>
        /// Left empty, so property changes on attachment view models trigger no reaction in this
        /// class.
        /// </summary>
        protected override void AttachmentViewModelPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
        }

        public MailItemViewModel(MailItem mailItem, ILogger logger, FileHandler fileHandler, IAttachmentViewModelFactory<AttachmentViewModel> attachmentViewModelFactory, IGetResourceService resourceService) : base(mailItem, logger, fileHandler, attachmentViewModelFactory)
        {
            this.resourceService = resourceService;
            this.IsSelectedForArchiving = true;
            // Null-conditional access yields null when the item or its sending account is missing,
            // and then the fallback branch runs.
            var emailAddress = mailItem?.SendUsingAccount?.SmtpAddress;
            if (emailAddress != null && this.ReceiverMailAddresses.Contains(emailAddress))
            {
                // Writes the field directly, so no change notification is raised and no receiver
                // error is added or removed. None is needed because a matching address is
                // non-empty.
                this.selectedReceiverEmailAddress = emailAddress;
            }
            else
            {
                // Goes through the setter so the error state is updated. With no receiver
                // addresses, FirstOrDefault gives null and the "at least one receiver" error is
                // added.
                this.SelectedReceiverEmailAddress = this.ReceiverMailAddresses.FirstOrDefault();
                logger.Log($"Account object (smtpaddress) under which the email is sent is null. First receiver {SelectedReceiverEmailAddress} is taken as fallback.", Category.Debug, Priority.High);
            }
        }

        public override string ContentFileName
        {
            // Builds a new GUID on every read, so two reads return different names. Callers
            // needing one stable name must read it once.
            get { return $"EmailContent_{Guid.NewGuid()}"; }
        }
            public void SetArchivingProgressMesssageClass()
            {
                this.MessageClass = "IPM.Note.pelranor.ArchivingProgress";
            }

        public void SetArchivedMessageClass()
        {
            this.MessageClass = "IPM.Note.pelranor.Archived";
        }

        public void ClearArchivedMessageClass()
        {
            this.MessageClass = "IPM.Note";
        }

        public string SelectedReceiverEmailAddress
        {
            get { return this.selectedReceiverEmailAddress; }
            set
            {
                this.selectedReceiverEmailAddress = value;
                RaisePropertyChanged(() => this.SelectedReceiverEmailAddress);
                // An empty or whitespace selection adds the receiver error as an error, not a
                // warning. Any real address removes that same message again.
                if (!string.IsNullOrWhiteSpace(this.selectedReceiverEmailAddress))
                {
                    this.RemoveError("ReceiverMailAddresses", this.resourceService.GetString("MailItemViewModelAtLeastOneReceiverSelected"));
                }
                else
                {
                    this.AddError("ReceiverMailAddresses", this.resourceService.GetString("MailItemViewModelAtLeastOneReceiverSelected"), false);
                }
            }
        }

        /// <summary>
        /// Returns a new list on every call, holding only the attachments that implement
        /// IAttachmentViewModel. Adding to it does not change the view model.
        /// </summary>
        ICollection<IAttachmentViewModel> IMailItemViewModelBase<IAttachmentViewModel>.Attachments
        {
            get { return this.Attachments.OfType<IAttachmentViewModel>().ToList(); }
        }

        string IMailItemViewModelBase<IAttachmentViewModel>.Error
        {
            get { return this.Error; }
            set { this.Error = value; }
        }

        void IMailItemViewModelBase<IAttachmentViewModel>.AddError(string propertyName, string error, bool isWarning)
        {
            this.AddError(propertyName, error, isWarning);
        }

        void IMailItemViewModelBase<IAttachmentViewModel>.RemoveError(string propertyName, string error)
        {
            this.RemoveError(propertyName, error);
        }
    }
}
