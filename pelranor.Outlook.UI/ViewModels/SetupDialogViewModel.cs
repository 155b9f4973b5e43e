/*
 * Backs the setup dialog that chooses where settings come from: either a location found by DNS
 * lookup or one typed by hand. Choosing DNS disables the text box and validates a fresh lookup,
 * while typing validates the text. Either way an error is recorded or cleared for that property,
 * and Save's availability is refreshed. Saving stores the typed location, or an empty one for DNS,
 * then publishes the settings-changed event followed by the close event. ShouldShowSetupDialog
 * also registers Outlook form regions in the registry, and on first run it decides whether the
 * dialog is needed.
 */
namespace pelranor.Outlook.UI.ViewModels
{
    using System;

    using _prironor.ApplicationExtensions.Logging;
    using _prironor.WpfExtensions.ViewModels;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.PubSubEvents;

    using pelranor.Outlook.Common.Config;
    using pelranor.Outlook.Common.Events;
    using pelranor.Outlook.Common.Services;
    using pelranor.Outlook.UI.Validations;

    public class SetupDialogViewModel : BaseViewModel
    {
        private readonly IPelranorOutlookConfig pelranorOutlookConfig;

        private readonly IDnsLookupService dnsLookupService;

        private DelegateCommand saveCommand;

        private bool isTextBoxEnabled;

        private string textSettingLocation;

        private string dnsRetrievedSettingsLocation;

        private bool isDNSSelected;

        private IEventAggregator eventAggregator;

        private IValidateSettingsLocation validateSettingsLocation;

        private IGetResourceService resourceService;
        private ILogger logger;

        public SetupDialogViewModel(IEventAggregator eventAggregator, ILogger logger, IDnsLookupService dnsLookupService, IPelranorOutlookConfig pelranorOutlookConfig, IValidateSettingsLocation validateSettingsLocation, IGetResourceService resourceService)
        {
            this.dnsLookupService = dnsLookupService;

            this.pelranorOutlookConfig = pelranorOutlookConfig;

            // Created before IsDNSSelected is set below, because that setter calls
            // SaveCommand.RaiseCanExecuteChanged when the value changes. The services it uses must
            // also be assigned before that call.
            this.saveCommand = new DelegateCommand(this.SaveSettings, this.CanExecuteSave);

            this.isTextBoxEnabled = true;

            // The field is written directly, so a stored location is shown without validation and
            // without an error until the user edits it.
            this.textSettingLocation = this.pelranorOutlookConfig.SettingsLocation;
            this.validateSettingsLocation = validateSettingsLocation;

            this.eventAggregator = eventAggregator;

            this.resourceService = resourceService;
            this.logger = logger;

            // set radio button DNS while field is empty; the setter also disables the text box and
            // looks the DNS location up
            this.IsDNSSelected = string.IsNullOrWhiteSpace(this.pelranorOutlookConfig.SettingsLocation);
        }

        /// <summary>
        /// In DNS mode the lookup runs again on each query instead of reusing
        /// DnsRetrievedSettingsLocation, so Save follows the current DNS answer.
        /// </summary>
        private bool CanExecuteSave()
        {
            bool canExecute = false;
            if (this.isDNSSelected)
            {
                canExecute = this.validateSettingsLocation.IsSettingsLocationValid(this.dnsLookupService.LookupSettingsLocation());
            }
            else
            {
                canExecute = this.validateSettingsLocation.IsSettingsLocationValid(this.TextSettingLocation);
            }

            return canExecute;
        }

        public bool IsSettingsTextBoxEnabled
        {
            get
            {
                return this.isTextBoxEnabled;
            }

            set
            {
                if (this.isTextBoxEnabled != value)
                {
                    this.isTextBoxEnabled = value;
                    this.RaisePropertyChanged(() => this.IsSettingsTextBoxEnabled);
                }
            }
        }

        public bool IsDNSSelected
        {
            get
            {
                return this.isDNSSelected;
            }

            set
            {
                // The text box is enabled only in manual mode.
                this.IsSettingsTextBoxEnabled = !value;

                // The lookup and the error update run on every set, even when the value is
                // unchanged. Only the notifications further down are guarded by the change check.
                if (value == true)
                {
                    string settingsLocation = this.dnsLookupService.LookupSettingsLocation();

                    if (!this.validateSettingsLocation.IsSettingsLocationValid(settingsLocation))
                    {
                        // An invalid lookup shows an empty location and keeps an error recorded
                        // against IsDNSSelected. That error stays until a valid lookup or a switch
                        // to manual mode removes it.
                        this.DnsRetrievedSettingsLocation = string.Empty;
                        this.AddError("IsDNSSelected", this.resourceService.GetString("ViewSetupDialognotValidDNS"), true);
                    }
                    else
                    {
                        this.DnsRetrievedSettingsLocation = settingsLocation;
                        this.RemoveError("IsDNSSelected", this.resourceService.GetString("ViewSetupDialognotValidDNS"));
                    }
                }
                else
                {
                    // Leaving DNS mode clears both the shown location and any DNS error.
                    this.DnsRetrievedSettingsLocation = string.Empty;
                    this.RemoveError("IsDNSSelected", this.resourceService.GetString("ViewSetupDialognotValidDNS"));
                }

                // The field starts false, so the constructor's call raises notifications only when
                // it selects DNS.
                if (this.isDNSSelected != value)
                {
                    this.isDNSSelected = value;
                    this.RaisePropertyChanged(() => this.IsDNSSelected);
                    this.SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                return this.saveCommand;
            }

            set
            {
                if (this.saveCommand != value)
                {
                    this.saveCommand = value;
                    this.RaisePropertyChanged(() => this.SaveCommand);
                }
            }
        }

        public string TextSettingLocation
        {
            get
            {
                return this.textSettingLocation;
            }

            set
            {
                // Validation runs before the change check, so entering the same invalid text again
                // still records the error.
                if (!this.validateSettingsLocation.IsSettingsLocationValid(value))
                {
                    this.AddError("TextSettingLocation", this.resourceService.GetString("ViewSetupDialognotValidSetting"), true);
                }
                else
                {
                    this.RemoveError("TextSettingLocation", this.resourceService.GetString("ViewSetupDialognotValidSetting"));
                }

                if (this.textSettingLocation != value)
                {
                    this.textSettingLocation = value;
                    this.RaisePropertyChanged(() => this.TextSettingLocation);
                    // The text affects Save only in manual mode, because CanExecuteSave ignores it
                    // while DNS is selected.
                    this.SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string DnsRetrievedSettingsLocation
        {
            get
            {
                return this.dnsRetrievedSettingsLocation;
            }

            set
            {
                if (this.dnsRetrievedSettingsLocation != value)
                {
                    this.dnsRetrievedSettingsLocation = value;
                    this.RaisePropertyChanged(() => this.DnsRetrievedSettingsLocation);
                }
            }
        }

        private void SaveSettings()
        {
            try
            {
                // A blank stored location stands for DNS mode: the constructor selects DNS
                // whenever the saved location is blank.
                if (!this.IsDNSSelected)
                {
                    this.pelranorOutlookConfig.SettingsLocation = this.TextSettingLocation;
                }
                else
                {
                    this.pelranorOutlookConfig.SettingsLocation = string.Empty;
                }

                // Settings-changed is published before close. If Save throws, neither event is
                // published, and the exception is logged and rethrown.
                this.pelranorOutlookConfig.Save();

                this.eventAggregator.GetEvent<SettingsChangedEvent>().Publish(this);
                this.eventAggregator.GetEvent<SetupDialogCloseEvent>().Publish(this);
            }
            catch (Exception ex)
            {
                this.logger.Log(string.Format("Cannot save setting: {0}", ex.Message), Category.Exception, Priority.High);
                throw;
            }
        }

        /// <summary>
        /// Handles two message classes, the archived one and the in-progress one. For each, it
        /// opens its key under Outlook's FormRegions in the current user hive for writing. It
        /// creates the key when OpenSubKey returns null, and adds the form region value only when
        /// missing. Repeated calls therefore leave existing entries unchanged.
        /// </summary>
        public void ConfigureWindowsRegistry()
        {
            try
            {
                var resultArchived = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Outlook\FormRegions\IPM.Note.pelranor.Archived", true);
                
                if (resultArchived == null)
                {
                    resultArchived = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Outlook\FormRegions\IPM.Note.pelranor.Archived");
                }

                if (resultArchived.GetValue("pelranor.Outlook.AddIn.pelranorEmailArchivedFormRegion") == null)
                {
                    resultArchived.SetValue("pelranor.Outlook.AddIn.pelranorEmailArchivedFormRegion", "=pelranor");
                }

                resultArchived.Dispose();

                // This is the same message class that MailArchiveProcessViewModel looks for when
                // it clears unfinished mails at shutdown.
                var resultArchiving = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Outlook\FormRegions\IPM.Note.pelranor.ArchivingProgress", true);

                if (resultArchiving == null)
                {
                    resultArchiving = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Outlook\FormRegions\IPM.Note.pelranor.ArchivingProgress");
                }

                if (resultArchiving.GetValue("pelranor.Outlook.AddIn.pelranorEmailArchivingProgressFormRegion") == null)
                {
                    resultArchiving.SetValue("pelranor.Outlook.AddIn.pelranorEmailArchivingProgressFormRegion", "=pelranor");
                }

                resultArchiving.Dispose();
            }
            catch (Exception ex)
            {
                this.logger.Log(String.Format("Have problem to save key to registry: {0}", ex.Message), Category.Exception, Priority.High);
                throw;
            }
        }

        /// <summary>
        /// The registry setup runs on every call, but the checks below run only while IsSetupDone
        /// is false.
        /// </summary>
        public bool ShouldShowSetupDialog()
        {
            this.ConfigureWindowsRegistry();
            if (!this.pelranorOutlookConfig.IsSetupDone)
            {
                var dnsSettingLocation = this.dnsLookupService.LookupSettingsLocation();
                bool isLookupSettingValid = this.validateSettingsLocation.IsSettingsLocationValid(dnsSettingLocation);
                bool isSavedSettingValid = this.validateSettingsLocation.IsSettingsLocationValid(this.pelranorOutlookConfig.SettingsLocation);

                // Setup is marked done and saved whatever the result, so later calls return false
                // without checking DNS or the saved location.
                this.pelranorOutlookConfig.IsSetupDone = true;
                this.pelranorOutlookConfig.Save();

                // The dialog is needed only when neither source gives a valid location. For
                // example, a valid DNS lookup with an empty saved location returns false.
                return !isLookupSettingValid && !isSavedSettingValid;
            }

            return false;
        }
    }
}
