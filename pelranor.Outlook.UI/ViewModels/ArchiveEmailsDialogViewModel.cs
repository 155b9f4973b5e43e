/*
 * Drives the archive-emails dialog, which lists the configured target services and the emails
 * currently selected in Outlook. It checks that a target and at least one email are chosen, then
 * runs the archive. Each email becomes a MailItemViewModel whose property changes re-run the
 * selection check and refresh ArchiveMailItemCommand. Running the command creates a
 * MailArchiveProcessViewModel through its factory, shows the progress view and awaits the archive
 * of the marked emails. Both the close command and a successful archive publish
 * ExportEmailDialogCloseEvent with this view model as payload.
 */
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Email;
using _prironor.WpfExtensions.ViewModels;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.Common.Settings;
using pelranor.Outlook.UI.DataViewModel;
using pelranor.Outlook.Common.ViewModels;
using pelranor.Outlook.Common.Events;
using Microsoft.Practices.Prism.PubSubEvents;
using pelranor.Outlook.UI.ViewModelFactories;
using System.Threading.Tasks;
using pelranor.Outlook.Common.Services;
using System;
using System.ComponentModel;

namespace pelranor.Outlook.UI.ViewModels
{
    public partial class ArchiveEmailsDialogViewModel : BaseViewModel, IArchiveEmailsDialogViewModel
    {
        #region Fields
        private ILogger logger;
        private IEventAggregator eventAggregator;
        private ICommand closeViewCommand;
        private ICommand archiveMailItemCommand;
        private bool showArchiveProgressView;
        private MailArchiveProcessViewModel archiveProcessProgressViewModel;
        private TargetServiceDataViewModel selectedTargetService;
        private IMailArchiveProcessViewModelFactory mailArchiveProcessViewModelFactory;
        private IGetResourceService resourceService;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Holds one entry per configured service setting, built in the constructor, and the first
        /// entry becomes the initial selection.
        /// </summary>
        public List<TargetServiceDataViewModel> AvailableTargetServices { get; set; }

        #endregion Properties

        #region Construcors

        public ArchiveEmailsDialogViewModel(ISelectedEmailHandler selectedEmailHandler, ILogger logger, ISettingsService settingService, MailItemViewModelFactory mailItemViewModelFactory, IEventAggregator eventAggregator, IMailArchiveProcessViewModelFactory mailArchiveProcessViewModelFactory, IGetResourceService resourceService)
        {
            this.resourceService = resourceService;
            this.selectedEmailHandler = selectedEmailHandler;
            var availableTargetServices = settingService.GetPelranorServiceV2Settings();
            this.AvailableTargetServices = CreateTargetServiceDataViewModels(availableTargetServices);
            // First throws InvalidOperationException when no service settings are configured. This
            // line must come after resourceService is assigned, because the setter looks up an
            // error text. It runs before ArchiveMailItemCommand exists, which the setter's
            // null-conditional call tolerates.
            this.SelectedTargetService = this.AvailableTargetServices.First();
            this.eventAggregator = eventAggregator;
            this.mailArchiveProcessViewModelFactory = mailArchiveProcessViewModelFactory;
            this.logger = logger;
            // FromAsyncHandler wraps the async ExecuteArchiveProcess, and CanExecuteArchiveProcess
            // gates it on the validation state.
            this.ArchiveMailItemCommand = DelegateCommand.FromAsyncHandler(ExecuteArchiveProcess, CanExecuteArchiveProcess);
            this.CloseViewCommand = new DelegateCommand(() => this.eventAggregator.GetEvent<ExportEmailDialogCloseEvent>().Publish(this));
            Emails = new List<MailItemViewModel>();
            foreach (var item in this.selectedEmailHandler.GetSelectedEmailItems())
            {
                var mailItemViewModel = mailItemViewModelFactory.Create(item);
                Emails.Add(mailItemViewModel);
                // Every property change on an email re-runs the at-least-one-selected rule, so
                // ticking or unticking an email updates the command state.
                mailItemViewModel.PropertyChanged += this.ChildViewModelPropertyChanged;
                this.RegisterChildViewModelsForValidationErrors(mailItemViewModel);
            }
            this.showArchiveProgressView = false;
        }

        private void ChildViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // With three emails and none marked for archiving, the error is added and the command
            // is disabled. Marking any one of them removes the error again.
            if (Emails.Any(m => m.IsSelectedForArchiving) == true)
            {
                this.RemoveError(
                       nameof(this.Emails),
                       this.resourceService.GetString("ArchiveEmailValidationErrorAtLeastOneEmailSelected"));
            }
            else
            {
                this.AddError(
                      nameof(this.Emails),
                      this.resourceService.GetString("ArchiveEmailValidationErrorAtLeastOneEmailSelected"),
                      propagatesError: false);
            }
            ((DelegateCommand)this.ArchiveMailItemCommand)?.RaiseCanExecuteChanged();
        }
        private bool CanExecuteArchiveProcess()
        {
            // Blocks archiving while this view model has errors, including the no-target and
            // no-email entries added here, or while any email reports its own errors.
            return this.HasErrors == false && !this.Emails.Any(m => m.HasErrors);
        }

        private async Task ExecuteArchiveProcess()
        {
            // A new process view model is created for each run, bound to the currently selected
            // target service. Its close action publishes the same event as CloseViewCommand.
            this.ArchiveProcessViewModel = this.mailArchiveProcessViewModelFactory.Create(
                this.SelectedTargetService.TargetServiceModel,
                () => this.eventAggregator.GetEvent<ExportEmailDialogCloseEvent>().Publish(this));

            this.ShowArchiveProgressView = true;
            // Only emails marked for archiving are passed, and the await keeps the progress view
            // up until the process finishes.
            await this.ArchiveProcessViewModel.ArchiveSelectedEmails(this.Emails.Where(m => m.IsSelectedForArchiving));
            // On success the progress view is hidden and the dialog asks to be closed. On failure
            // only a log entry is written and the progress view stays visible.
            if (this.ArchiveProcessViewModel.Successful)
            {
                this.ShowArchiveProgressView = false;
                this.eventAggregator.GetEvent<ExportEmailDialogCloseEvent>().Publish(this);
                this.logger.Log($"Archive is finished successfully", Category.Debug, Priority.Low);
            }
            else
            {
                this.logger.Log($"Archive is not finished successfully", Category.Debug, Priority.Low);
            }
        }

        #endregion Constructors

        #region Properties

        public bool ShowArchiveProgressView
        {
            get { return this.showArchiveProgressView; }
            set { this.showArchiveProgressView = value; RaisePropertyChanged(() => ShowArchiveProgressView); }
        }

        #endregion Properties

        private List<TargetServiceDataViewModel> CreateTargetServiceDataViewModels(IList<PelranorServiceSetting> targetServices)
        {
            // Keeps the settings' order, and an empty settings list yields an empty list.
            return targetServices.Select(targetService => new TargetServiceDataViewModel(targetService)).ToList();
        }

        #region Properties

        public TargetServiceDataViewModel SelectedTargetService
        {
            get { return this.selectedTargetService; }
            set
            {
                this.selectedTargetService = value;
                this.RaisePropertyChanged(() => SelectedTargetService);
                // A null selection records an error keyed to AvailableTargetServices, and any
                // non-null selection removes it.
                if (this.selectedTargetService != null)
                {
                    this.RemoveError(nameof(this.AvailableTargetServices), this.resourceService.GetString("ArchiveEmailValidationErrorAtLeastOneTargetServiceSelected"));
                }
                else
                {
                    this.AddError(
                           nameof(this.AvailableTargetServices),
                           this.resourceService.GetString("ArchiveEmailValidationErrorAtLeastOneTargetServiceSelected"),
                           propagatesError: false);
                }
                ((DelegateCommand)this.ArchiveMailItemCommand)?.RaiseCanExecuteChanged();
            }
        }

        public List<MailItemViewModel> Emails
        {
            get { return this.emails; }
            // Only emails added in the constructor have the PropertyChanged hookup, so a list
            // assigned here is used as given.
            set { this.emails = value; this.RaisePropertyChanged(() => Emails); }
        }
        
        public ICommand CloseViewCommand
        {
            get
            {
                return this.closeViewCommand;
            }

            set
            {
                this.closeViewCommand = value;
                this.RaisePropertyChanged(() => CloseViewCommand);
            }
        }

        public ICommand ArchiveMailItemCommand
        {
            get
            {
                return this.archiveMailItemCommand;
            }

            set
            {
                this.archiveMailItemCommand = value;
                this.RaisePropertyChanged(() => ArchiveMailItemCommand);
            }
        }

        public MailArchiveProcessViewModel ArchiveProcessViewModel
        {
            get
            {
                return this.archiveProcessProgressViewModel;
            }
            set
            {
                // Holds the process of the most recent run, and the notification lets the progress
                // view bind to the new instance.
                this.archiveProcessProgressViewModel = value;
                this.RaisePropertyChanged(() => ArchiveProcessViewModel);
            }
        }

        #endregion Properties
    }
}
