/*
 * Runs the archiving of a batch of mails and exposes its progress to a dialog.
 * ArchiveSelectedEmails builds one result row per mail and marks each mail as in progress. It then
 * archives the mails one after another, storing each result and advancing CurrentStep. At the end
 * it sets Successful and raises ArchiveProcessFinished. The progress bar values come from the row
 * count and CurrentStep, each shifted up by one.
 */
namespace pelranor.Outlook.UI.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using _prironor.ApplicationExtensions.Logging;
    using _prironor.WpfExtensions.ViewModels;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.PubSubEvents;

    using pelranor.Outlook.Common.Events;
    using pelranor.Outlook.Common.Services;
    using pelranor.Outlook.Common.ViewModels;
    using pelranor.Outlook.UI.Services;

    public class MailArchiveProcessViewModel : BaseViewModel
    {
        private readonly IEmailArchiveService archiveService;

        private bool successful;

        private int currentStep;

        private ObservableCollection<EmailArchiveResultViewModel> archiveResults;

        private ICommand closeArchiveProcessDialogCommand;

        private IEventAggregator eventAggregator;

        private readonly IOpenInBrowserService openInBrowserService;

        private ILogger logger;

        /// <summary>
        /// Raised once at the end of each ArchiveSelectedEmails call, after Successful has been
        /// set, so handlers can read the final outcome.
        /// </summary>
        public event EventHandler ArchiveProcessFinished;

        public MailArchiveProcessViewModel(IEmailArchiveService archiveService, ILogger logger, IEventAggregator eventAggregator, IOpenInBrowserService openInBrowserService)
        {
            if (archiveService == null)
            {
                throw new ArgumentNullException("archiveService");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (openInBrowserService == null)
            {
                throw new ArgumentNullException("openInBrowserService");
            }

            this.logger = logger;
            this.archiveService = archiveService;
            this.eventAggregator = eventAggregator;
            this.openInBrowserService = openInBrowserService;
            // A result row's open button passes the result's ErrorReference, the link to the record the service holds.
            this.OpenErrorReferenceCommand = new DelegateCommand<string>(this.openInBrowserService.ShowUrl);
        }

        /// <summary>
        /// Each ArchiveEmailMessage call is awaited before the next one starts, so mails are
        /// archived strictly in row order. A fresh results collection replaces any earlier one on
        /// every call.
        /// </summary>
        public async Task ArchiveSelectedEmails(IEnumerable<MailItemViewModel> emailsToArchive)
        {
            this.ArchiveResults = new ObservableCollection<EmailArchiveResultViewModel>();
            // StepCount and ProgressbarMaximumCount read the collection's Count, so they are
            // re-announced on every add.
            this.ArchiveResults.CollectionChanged += this.ArchiveResults_CollectionChanged;

            // On shutdown, mails still marked as in progress get their class cleared so they do
            // not stay in that state. The handler is kept in a local until the run has ended, as
            // the event holds its subscribers weakly, and is then removed.
            Action<object> clearInProgressMailItems =
            obj =>
            {
                foreach (var mailItem in emailsToArchive)
                {
                    if (mailItem.MessageClass == "IPM.Note.pelranor.ArchivingProgress")
                    {
                        mailItem.ClearArchivedMessageClass();
                    }
                }
            };
            this.eventAggregator.GetEvent<OutlookShutdownEvent>().Subscribe(clearInProgressMailItems);

            // Every mail is marked and given a row before any archiving starts. This way the list
            // shows the whole batch and StepCount is already final when the first step begins.
            foreach (MailItemViewModel mailItem in emailsToArchive)
            {
                mailItem.SetArchivingProgressMesssageClass();
                this.ArchiveResults.Add(new EmailArchiveResultViewModel { MailItem = mailItem });
            }

            // With three mails the bar's maximum is 4 and it starts at 1 here. It reads 2, 3 and 4
            // after each finished mail, so it ends full.
            this.CurrentStep = 0;

            foreach (var archiveResultViewModel in this.ArchiveResults)
            {
                this.logger.Log(string.Format("Await to archive. Step: {0} ", this.CurrentStep), Category.Info, Priority.Low);
                archiveResultViewModel.Result = await this.archiveService.ArchiveEmailMessage(archiveResultViewModel.MailItem);
                // Advanced only after the result is stored, so CurrentStep counts finished mails.
                this.CurrentStep++;
            }

            // Once every mail has a result, a shutdown no longer touches these mails.
            this.eventAggregator.GetEvent<OutlookShutdownEvent>().Unsubscribe(clearInProgressMailItems);

            // True only when every row reports success. For an empty batch, All over no items
            // gives true.
            this.Successful = this.ArchiveResults.All(ar => ar.Result.IsSuccessful);

            if (this.ArchiveProcessFinished != null)
            {
                this.ArchiveProcessFinished(this, new EventArgs());
            }
        }

        private void ArchiveResults_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => this.StepCount);
            this.RaisePropertyChanged(() => this.ProgressbarMaximumCount);
        }

        public bool Successful
        {
            get
            {
                return this.successful;
            }

            set
            {
                this.successful = value;
                this.RaisePropertyChanged(() => this.Successful);
            }
        }

        /// <summary>
        /// Equals the number of mails in the current batch, read live from ArchiveResults.
        /// </summary>
        public int StepCount
        {
            get
            {
                return this.ArchiveResults.Count;
            }
        }

        /// <summary>
        /// Kept one above StepCount to match ProgressbarCurrentStep, which runs from 1 up to this
        /// value.
        /// </summary>
        public int ProgressbarMaximumCount
        {
            get
            {
                return this.StepCount + 1;
            }
        }

        public int CurrentStep
        {
            get
            {
                return this.currentStep;
            }

            // Also notifies ProgressbarCurrentStep, because that value is derived from the same
            // field.
            set
            {
                this.currentStep = value;
                this.RaisePropertyChanged(() => this.CurrentStep);
                this.RaisePropertyChanged(() => this.ProgressbarCurrentStep);
            }
        }

        public int ProgressbarCurrentStep
        {
            get
            {
                return this.currentStep + 1;
            }

            // Writes CurrentStep one lower, so the two properties stay one apart and both notify
            // through the CurrentStep setter.
            set
            {
                this.CurrentStep = value - 1;
            }
        }

        public ObservableCollection<EmailArchiveResultViewModel> ArchiveResults
        {
            get
            {
                return this.archiveResults;
            }

            set
            {
                this.archiveResults = value;
                this.RaisePropertyChanged(() => this.ArchiveResults);
            }
        }

        public ICommand OpenErrorReferenceCommand { get; private set; }

        /// <summary>
        /// Nothing in this view model assigns it, so it stays null until outside code sets it.
        /// </summary>
        public ICommand CloseArchiveProcessDialogCommand
        {
            get
            {
                return this.closeArchiveProcessDialogCommand;
            }

            set
            {
                this.closeArchiveProcessDialogCommand = value;
                this.RaisePropertyChanged(() => this.CloseArchiveProcessDialogCommand);
            }
        }
    }
}
