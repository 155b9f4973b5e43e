/*
 * View model for the add-in's Outlook options page, which covers the settings location (typed or
 * found by DNS lookup), admin mode, the log file, the version and the encryption key list. Edits
 * are checked through IValidateSettingsLocation, recorded with AddError and RemoveError, and each
 * edit publishes OutlookOptionsSetDirtyEvent with the page's current validity.
 * OutlookOptionsApplyEvent writes the values into IPelranorOutlookConfig, saves it, and publishes
 * SettingsChangedEvent with this instance as sender; a change from any other sender makes the page
 * reload from the config. Keys are mirrored in an observable collection. Deletes update both the
 * config and the list, while adds go through a factory-made AddKeyViewModel shown inline.
 */
namespace pelranor.Outlook.UI.ViewModels
{
  using System;
  using System.Collections.ObjectModel;
  using System.Diagnostics;
  using System.Reflection;
  using System.Windows.Input;

  using _prironor.ApplicationExtensions.Logging;
  using _prironor.OutlookIntegration.Events;
  using _prironor.WpfExtensions.ViewModels;

  using Microsoft.Practices.Prism.Commands;
  using Microsoft.Practices.Prism.PubSubEvents;

  using pelranor.Outlook.Common.Config;
  using pelranor.Outlook.Common.Events;
  using pelranor.Outlook.Common.Services;
  using pelranor.Outlook.UI.DataViewModel;
  using pelranor.Outlook.UI.ViewModelFactories;
  using pelranor.Outlook.UI.Validations;
  using pelranor.Outlook.UI.Resources;

  public class PelranorSettingsViewModel : BaseViewModel
  {
    private readonly IEventAggregator eventAggregator;

    private IPelranorOutlookConfig pelranorOutlookConfig;

    private IDnsLookupService dnsLookupService;

    private ICommand showLogFileCommand;

    private ICommand deleteKeyCommand;

    private IValidateSettingsLocation validateSettingsLocation;

    private IGetResourceService resourceService;

    private string textSettingLocation;

    private string textLogFileLocation;

    /// <summary>
    /// Every place that sets isDNSSelected also sets this field to its inverse, so the typed
    /// location can be edited only when DNS discovery is off.
    /// </summary>
    private bool isTextBoxEnabled;

    /// <summary>
    /// Stays empty when DNS is not selected or when the location found by the lookup fails
    /// validation.
    /// </summary>
    private string dnsRetrievedSettingsLocation;

    private bool showAddNewKey;

    private AddKeyViewModel addKeyViewModel;

    private bool isDNSSelected;

    private bool isAdminMode;

    private ObservableCollection<EncryptionKeyDataViewModel> encryptionKeys;

    private readonly IAddKeyViewModelFactory addKeyViewModelFactory;

    private readonly ILogger logger;

    private ICommand addNewKeyDialog;

    public PelranorSettingsViewModel(IEventAggregator eventAggregator, ILogger logger, IDnsLookupService dnsLookupService, IPelranorOutlookConfig pelranorOutlookConfig, IValidateSettingsLocation validateSettingsLocation, IGetResourceService resourceService, IAddKeyViewModelFactory addKeyViewModelFactory)
    {
      if (eventAggregator == null)
      {
        throw new ArgumentNullException(nameof(eventAggregator));
      }

      if (dnsLookupService == null)
      {
        throw new ArgumentNullException(nameof(dnsLookupService));
      }

      if (logger == null)
      {
        throw new ArgumentNullException(nameof(logger));
      }

      if (pelranorOutlookConfig == null)
      {
        throw new ArgumentNullException(nameof(pelranorOutlookConfig));
      }

      if (validateSettingsLocation == null)
      {
        throw new ArgumentNullException(nameof(validateSettingsLocation));
      }

      if (resourceService == null)
      {
        throw new ArgumentNullException(nameof(resourceService));
      }

      this.addKeyViewModelFactory = addKeyViewModelFactory;

      this.eventAggregator = eventAggregator;
      this.eventAggregator.GetEvent<OutlookOptionsApplyEvent>().Subscribe(this.ApplyOptions);

      this.logger = logger;
      this.pelranorOutlookConfig = pelranorOutlookConfig;
      this.dnsLookupService = dnsLookupService;

      this.ShowLogFileCommand = new DelegateCommand(this.OpenLogFile);
      // Deletion needs a non-null item whose CanBeDeleted is true, so keys marked as not deletable
      // cannot be removed through this command.
      this.DeleteKeyCommand = new DelegateCommand<EncryptionKeyDataViewModel>(this.DeleteKeyItem, (item) => item != null && item.CanBeDeleted);
      this.AddNewKeyDialog = new DelegateCommand(this.ExecuteAddKeyProcess, this.CanExecuteAddKeyProcess);
      this.validateSettingsLocation = validateSettingsLocation;
     
      // Writes the backing fields directly so no validation error is added and no dirty event is
      // raised while the page is being built.
      this.RefreshSettingValues();

      // The collection must exist before it is filled, because CreateEncryptionKeyViewModels adds
      // to EncryptionKeys directly.
      this.EncryptionKeys = new ObservableCollection<EncryptionKeyDataViewModel>();
      this.CreateEncryptionKeyViewModels(pelranorOutlookConfig.EncryptionKeys);

      this.resourceService = resourceService;
      this.IsSettingsTextBoxEnabled = !this.isDNSSelected;
      this.ShowAddNewKey = false;

      // This subscription is made last, after every field that RefreshSettingValues reads has been
      // set.
      this.eventAggregator.GetEvent<SettingsChangedEvent>().Subscribe(this.SettingsChangedHandler);
    }

    private void SettingsChangedHandler(object sender)
    {
      // ApplyOptions publishes this instance as the sender, so the page that applied the values
      // does not reload what it just wrote.
      if (sender != this)
      {
        this.RefreshSettingValues();
      }
    }

    private void RefreshSettingValues()
    {
      // An empty or whitespace settings location in the config means DNS discovery is used; a
      // DNS location is shown only when it is valid.
      this.isDNSSelected = string.IsNullOrWhiteSpace(this.pelranorOutlookConfig.SettingsLocation);
      this.textSettingLocation = this.pelranorOutlookConfig.SettingsLocation;
      this.TextLogFileLocation = this.pelranorOutlookConfig.LogFile;
      this.isAdminMode = this.pelranorOutlookConfig.IsAdminMode;
      this.IsSettingsTextBoxEnabled = !this.isDNSSelected;
      // The DNS lookup runs only when DNS is selected. Otherwise the empty string is validated,
      // and whatever the result, the shown DNS location stays empty.
      var dnsLocation = this.isDNSSelected ? this.dnsLookupService.LookupSettingsLocation() : string.Empty;
      this.DnsRetrievedSettingsLocation = this.validateSettingsLocation.IsSettingsLocationValid(dnsLocation) ? dnsLocation : string.Empty;
      // The fields are announced so a page already shown follows values applied elsewhere.
      this.RaisePropertyChanged(() => this.IsDNSSelected);
      this.RaisePropertyChanged(() => this.TextSettingLocation);
      this.RaisePropertyChanged(() => this.IsAdminMode);
    }

    public ICommand DeleteKeyCommand
    {
      get
      {
        return this.deleteKeyCommand;
      }

      set
      {
        if (this.deleteKeyCommand != value)
        {
          this.deleteKeyCommand = value;
          this.RaisePropertyChanged(() => this.DeleteKeyCommand);
        }
      }
    }

    private bool CanExecuteAddKeyProcess()
    {
      return true;
    }

    private void DeleteKeyItem(EncryptionKeyDataViewModel item)
    {
      try
      {
        // The key is removed from the config and saved first. The list entry is removed only after
        // both steps succeed.
        this.pelranorOutlookConfig.EncryptionKeys.Remove(item.EncryptionKeyElement);
        this.pelranorOutlookConfig.Save();

        foreach (EncryptionKeyDataViewModel encryptionKeyDataViewModel in this.EncryptionKeys)
        {
          // Only the first deletable entry with a matching name is removed. The break is needed
          // because changing an ObservableCollection while a foreach walks it makes the next step
          // of that loop throw.
          if (encryptionKeyDataViewModel.Name == item.Name && encryptionKeyDataViewModel.CanBeDeleted)
          {
            this.EncryptionKeys.Remove(encryptionKeyDataViewModel);
            break;
          }
        }
      }
      catch (Exception ex)
      {
        this.logger.Log("Could not delete key item", Category.Exception, Priority.High);
        this.logger.Log(ex.Message, Category.Exception, Priority.High);

        // The exception is rethrown after logging, so the command's caller still sees the failure.
        throw;
      }
    }

    private void CreateEncryptionKeyViewModels(System.Collections.Generic.ICollection<IEncryptionKeyElement> keys)
    {
      foreach (IEncryptionKeyElement encryptionKeyElement in keys)
      {
        var encryptionKeyDataViewModel = new EncryptionKeyDataViewModel(encryptionKeyElement);

        this.EncryptionKeys.Add(encryptionKeyDataViewModel);
      }
    }

    public ObservableCollection<EncryptionKeyDataViewModel> EncryptionKeys
    {
      get
      {
        return this.encryptionKeys;
      }

      set
      {
        this.encryptionKeys = value;
        this.RaisePropertyChanged(() => this.EncryptionKeys);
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
        if (this.isDNSSelected != value)
        {
          this.isDNSSelected = value;
          this.RaisePropertyChanged(() => this.IsDNSSelected);
        }

        // Everything below runs even when the value is unchanged, so setting the same value again
        // repeats the lookup and the validation.
        try
        {
          this.IsSettingsTextBoxEnabled = !this.isDNSSelected;

          // A false value is published before the lookup runs; the publish below carries the
          // actual result.
          this.RaiseOutlookOptionDirty(false);
          if (this.isDNSSelected)
          {
            var dnsLocation = this.dnsLookupService.LookupSettingsLocation();

            var isValidDnsLocation = this.validateSettingsLocation.IsSettingsLocationValid(dnsLocation);

            var isValid = true;

            if (!isValidDnsLocation)
            {
              this.DnsRetrievedSettingsLocation = string.Empty;
              // The error is keyed by property name and resource text, and the RemoveError calls
              // use the same pair so that they clear exactly this error.
              this.AddError(nameof(this.IsDNSSelected), this.resourceService.GetString("ViewSetupDialognotValidDNS"), true);
              isValid = false;
            }
            else
            {
              this.DnsRetrievedSettingsLocation = dnsLocation;
              this.RemoveError(nameof(this.IsDNSSelected), this.resourceService.GetString("ViewSetupDialognotValidDNS"));
            }

            this.RaiseOutlookOptionDirty(isValid);
          }
          else
          {
            // Switching to a typed location clears the DNS location and its error, then reports
            // the page as valid without checking the typed location.
            this.DnsRetrievedSettingsLocation = string.Empty;
            this.RemoveError(nameof(this.IsDNSSelected), this.resourceService.GetString("ViewSetupDialognotValidDNS"));
            this.RaiseOutlookOptionDirty(true);
          }
        }
        catch (Exception ex)
        {
          this.logger.Log("Could not set settings location via DNS discovery", Category.Exception, Priority.High);
          this.logger.Log(ex.Message, Category.Exception, Priority.High);

          throw;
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

    private void OpenLogFile()
    {
      // Environment variables in the path, such as %TEMP%, are expanded first. The file is then
      // opened by the shell, and any process handle returned is disposed at once.
      Process.Start(Environment.ExpandEnvironmentVariables(this.TextLogFileLocation))?.Dispose();
    }

    public string TextSettingLocation
    {
      get
      {
        return this.textSettingLocation;
      }

      set
      {
        if (this.textSettingLocation != value)
        {
          this.textSettingLocation = value;
          this.RaisePropertyChanged(() => this.TextSettingLocation);
        }

        // Validation and the dirty publish run even when the value is unchanged.
        var isValidSettingsLocation = true;

        if (!this.validateSettingsLocation.IsSettingsLocationValid(this.textSettingLocation))
        {
          this.AddError(nameof(this.TextSettingLocation), this.resourceService.GetString("ViewSetupDialognotValidSetting"), true);
          isValidSettingsLocation = false;
        }
        else
        {
          this.RemoveError(nameof(this.TextSettingLocation), this.resourceService.GetString("ViewSetupDialognotValidSetting"));
        }

        this.RaiseOutlookOptionDirty(isValidSettingsLocation);
      }
    }

    public string TextLogFileLocation
    {
      get
      {
        return this.textLogFileLocation;
      }

      set
      {
        if (this.textLogFileLocation != value)
        {
          this.textLogFileLocation = value;
          this.RaisePropertyChanged(() => this.TextLogFileLocation);
        }
      }
    }

    public bool IsAdminMode
    {
      get
      {
        return this.isAdminMode;
      }

      set
      {
        if (this.isAdminMode != value)
        {
          this.isAdminMode = value;
          this.RaisePropertyChanged(() => this.IsAdminMode);
          // A change to admin mode always reports the page as valid.
          this.RaiseOutlookOptionDirty(true);
        }
      }
    }

    private void ApplyOptions(object obj)
    {
      try
      {
        // When DNS is selected, an empty location is stored. RefreshSettingValues reads an empty
        // or whitespace location back as DNS selected, so the choice survives a save and reload.
        if (!this.IsDNSSelected)
        {
          this.pelranorOutlookConfig.SettingsLocation = this.TextSettingLocation;
          this.logger.Log("Applay DNS setting", Category.Info, Priority.Low);
        }
        else
        {
          this.pelranorOutlookConfig.SettingsLocation = string.Empty;
          this.logger.Log("Applay setting location", Category.Info, Priority.Low);
        }

        this.pelranorOutlookConfig.IsAdminMode = this.IsAdminMode;

        this.pelranorOutlookConfig.Save();
        // Other instances reload from the config on this event, while this one skips the reload
        // because it is the sender.
        this.eventAggregator.GetEvent<SettingsChangedEvent>().Publish(this);
        // After a successful apply, the page is reported as no longer dirty.
        this.RaiseOutlookOptionDirty(false);
      }
      catch (Exception ex)
      {
        this.logger.Log("Could not applay options", Category.Exception, Priority.High);
        this.logger.Log(ex.Message, Category.Exception, Priority.High);

        throw;
      }
    }

    private void RaiseOutlookOptionDirty(bool isValid)
    {
      this.eventAggregator.GetEvent<OutlookOptionsSetDirtyEvent>().Publish(isValid);
    }

    public ICommand ShowLogFileCommand
    {
      get
      {
        return this.showLogFileCommand;
      }

      set
      {
        if (this.showLogFileCommand != value)
        {
          this.showLogFileCommand = value;
          this.RaisePropertyChanged(() => this.ShowLogFileCommand);
        }
      }
    }

    public bool ShowAddNewKey
    {
      get
      {
        return this.showAddNewKey;
      }

      set
      {
        this.showAddNewKey = value;
        this.RaisePropertyChanged(() => this.ShowAddNewKey);
      }
    }

    public AddKeyViewModel AddKeyViewModel
    {
      get
      {
        return this.addKeyViewModel;
      }

      set
      {
        this.addKeyViewModel = value;
        this.RaisePropertyChanged(() => this.AddKeyViewModel);
      }
    }

    public ICommand AddNewKeyDialog
    {
      get
      {
        return this.addNewKeyDialog;
      }

      set
      {
        this.addNewKeyDialog = value;
        this.RaisePropertyChanged(() => this.AddNewKeyDialog);
      }
    }

    private void ExecuteAddKeyProcess()
    {
      // The factory receives a callback that hides the inline add-key panel.
      this.AddKeyViewModel = this.addKeyViewModelFactory.Create(() => { this.ShowAddNewKey = false; });

      this.logger.Log("Add key dialog open", Category.Info, Priority.Low);
      this.ShowAddNewKey = true;

      // The close handler is attached after the view model is stored in the property, which
      // OnDialogClosed reads.
      this.AddKeyViewModel.DialogClosed += this.OnDialogClosed;
    }

    private void OnDialogClosed(object sender, EventArgs args)
    {
      // The new key is taken from the field before it is cleared on the next line, so this order
      // must be kept.
      this.EncryptionKeys.Add(this.addKeyViewModel.EncryptionKeyDataViewModel);
      this.AddKeyViewModel = null;
      this.logger.Log("Add key dialog closed", Category.Info, Priority.Low);
    }

    /// <summary>
    /// The product version is read from the executing assembly's file on every access and formatted
    /// with the resource template.
    /// </summary>
    public string Version => string.Format(ModuleStrings.FileVersionTemplate, FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion);
  }
}
