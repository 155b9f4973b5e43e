/*
 * Backs the add-key dialog, where the user enters a key name and value that are stored through
 * IKeyProtection. The Name and Value setters record validation errors and refresh
 * SaveKeyAndCloseDialog, whose CanSaveKey check applies the same rules against the configured
 * keys. On save, the dialog is closed through the injected close command and the stored key is
 * wrapped as EncryptionKeyDataViewModel. DialogClosed is then raised so subscribers can read that
 * key, while a failed save leaves the dialog open and publishes a message. CloseKeyDialogCommand
 * must be assigned before a save runs, as AddKeyViewModelFactory does.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using _prironor.ApplicationExtensions.Logging;
using _prironor.WpfExtensions.ViewModels;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Linq;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Events;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.UI.DataViewModel;
using System.Windows.Input;
using System.Reflection;
using Microsoft.Practices.Prism.PubSubEvents;
using _prironor.ApplicationExtensions.Events;

namespace pelranor.Outlook.UI.ViewModels
{
    public class AddKeyViewModel : BaseViewModel
    {

        #region fields
        private ICommand closeKeyDialogCommand;
        private DelegateCommand saveKeyAndCloseDialog;
        private IPelranorOutlookConfig pelranorOutlookConfig;
        private string name;
        private string value;
        private EncryptionKeyDataViewModel encryptionKeyDataViewModel;
        private IGetResourceService resourceService;
        private IKeyProtection keyProtection;
        private ILogger logger;
        private IEventAggregator eventAggregator;
        #endregion

        #region events
        /// <summary>
        /// Raised after a successful save, once EncryptionKeyDataViewModel holds the new key.
        /// </summary>
        public EventHandler DialogClosed;
        #endregion events

        #region Konstruktoren
        public AddKeyViewModel(IPelranorOutlookConfig pelranorOutlookConfig, ILogger logger, IGetResourceService resourceService, IKeyProtection keyProtection, IEventAggregator eventAggregator)
        {
            this.pelranorOutlookConfig = pelranorOutlookConfig;
            this.resourceService = resourceService;
            this.keyProtection = keyProtection;
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            // CanSaveKey starts out false because Name and Value start null. The setters call
            // RaiseCanExecuteChanged so the save button follows each edit.
            this.saveKeyAndCloseDialog = new DelegateCommand(SaveKey, CanSaveKey);
        }

        #endregion

        private void SaveKey()
        {
            try
            {
                // Any exception in this block, including one from the close command or a
                // DialogClosed handler, is caught below and reported as an invalid key.
                var newSavedKey = this.keyProtection.ProtectAndSaveKey(this.Name, this.Value, true);
                this.CloseKeyDialogCommand.Execute(false);
                // Set before DialogClosed fires, so handlers reading EncryptionKeyDataViewModel
                // get the key just saved.
                this.EncryptionKeyDataViewModel = new EncryptionKeyDataViewModel(newSavedKey);
                OnDialogClosed();
            }
            catch (Exception ex)
            {
                // The message key is published as is. A failure does not close the dialog, so the
                // user can correct the input and try again.
                this.eventAggregator.GetEvent<ShowMessageEvent>().Publish("#KeyNotValid");
                this.logger.Log($"Cannt to save key {ex.Message}", Category.Warn, Priority.Medium);
            }
        }

        private bool CanSaveKey()
        {
            var isValueEmpty = string.IsNullOrWhiteSpace(this.Value);
            var isNameEmpty = string.IsNullOrWhiteSpace(this.Name);
            // Names are compared with string ==, which is ordinal and case-sensitive. With an
            // existing key "Work", the name "work" passes but "Work" blocks saving.
            var nameExists = this.pelranorOutlookConfig.EncryptionKeys.Any(f => f.Name == this.name);
            return !isValueEmpty && !isNameEmpty && !nameExists;
        }

        private void OnDialogClosed()
        {
            // Copying the delegate first keeps a handler removed between the check and the call
            // from causing a null invocation. Handlers receive null event args.
            EventHandler handler = this.DialogClosed;
            if (handler != null)
            {
                handler(this, null);
            }

        }

        #region Properties


        public EncryptionKeyDataViewModel EncryptionKeyDataViewModel
        {
            get
            {
                return encryptionKeyDataViewModel;
            }
            set
            {
                if (this.encryptionKeyDataViewModel != value)
                {
                    this.encryptionKeyDataViewModel = value;
                    this.RaisePropertyChanged(() => EncryptionKeyDataViewModel);
                }
            }
        }
        

        public DelegateCommand SaveKeyAndCloseDialog
        {
            get
            {
                return this.saveKeyAndCloseDialog;
            }

            set
            {
                if (this.saveKeyAndCloseDialog != value)
                {
                    this.saveKeyAndCloseDialog = value;
                    this.RaisePropertyChanged(() => SaveKeyAndCloseDialog);
                }
            }
        }
        public ICommand CloseKeyDialogCommand
        {
            get { return this.closeKeyDialogCommand; }
            set
            {
                this.closeKeyDialogCommand = value;
                this.RaisePropertyChanged(() => CloseKeyDialogCommand);
            }
        }

        

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Both checks run before the change test, so assigning the current name again
                // still refreshes its errors. Each error is added and removed by the same resource
                // text.
                if (pelranorOutlookConfig.EncryptionKeys.Any(f => f.Name == value))
                    this.AddError(nameof(this.Name), this.resourceService.GetString("ViewAddKeyNameExist"), true);
                else
                    this.RemoveError(nameof(this.Name), this.resourceService.GetString("ViewAddKeyNameExist"));

                // An all-whitespace name such as "  " gets this error even though it passes the
                // duplicate check above.
                if (string.IsNullOrWhiteSpace(value))
                    this.AddError(nameof(this.Name), this.resourceService.GetString("ViewAddKeyNameEmpty"), true);
                else
                    this.RemoveError(nameof(this.Name), this.resourceService.GetString("ViewAddKeyNameEmpty"));
                if (this.name != value)
                {
                    this.name = value;
                    this.RaisePropertyChanged(() => Name);
                    this.RaisePropertyChanged(() => CloseKeyDialogCommand);
                    // Re-evaluates CanSaveKey so the save command reflects the new name.
                    this.SaveKeyAndCloseDialog.RaiseCanExecuteChanged();
                }
            }
        }
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Unlike Name, validation here runs only when the value actually changes.
                if (this.value != value)
                {
                    if (string.IsNullOrWhiteSpace(value))
                        this.AddError(nameof(this.Value), this.resourceService.GetString("ViewAddKeyEmpty"), true);
                    else
                        this.RemoveError(nameof(this.Value), this.resourceService.GetString("ViewAddKeyEmpty"));
                    this.value = value;
                    this.RaisePropertyChanged(() => Value);
                    this.SaveKeyAndCloseDialog.RaiseCanExecuteChanged();
                }
            }

        }
        #endregion Properties
    }
}
