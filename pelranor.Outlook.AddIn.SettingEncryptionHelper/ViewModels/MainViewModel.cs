/*
 * Root view model that holds the key-generation and setting-encryption view models side by side,
 * so one view can bind to both sections. Both arrive through the constructor without change
 * notification. Replacing either later through its setter raises PropertyChanged, so bindings move
 * to the new instance.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels
{
    using _prironor.WpfExtensions.Helpers;
    using _prironor.WpfExtensions.ViewModels;

    public class MainViewModel : BaseViewModel
    {
        private KeyGenerationViewModel keyGenerationViewModel;
        private SettingEncryptionViewModel settingEncryptionViewModel;

        /// <summary>
        /// Stores both instances as passed, with no null checks.
        /// </summary>
        public MainViewModel(KeyGenerationViewModel keyGenerationViewModel, SettingEncryptionViewModel settingEncryptionViewModel)
        {
            this.keyGenerationViewModel = keyGenerationViewModel;
            this.settingEncryptionViewModel = settingEncryptionViewModel;
        }
        
        /// <summary>
        /// Gets or sets the keyGenerationViewModel.
        /// </summary>
        /// <value>The keyGenerationViewModel.</value>
        public KeyGenerationViewModel KeyGenerationViewModel
        {
            get { return keyGenerationViewModel; }

            set
            {
                keyGenerationViewModel = value;
                // Notifies on every set; no check skips an unchanged value.
                RaisePropertyChanged(() => this.KeyGenerationViewModel);
            }
        }
        
        /// <summary>
        /// Gets or sets the settingEncryptionViewModel.
        /// </summary>
        /// <value>The settingEncryptionViewModel.</value>
        public SettingEncryptionViewModel SettingEncryptionViewModel
        {
            get { return settingEncryptionViewModel; }

            set
            {
                settingEncryptionViewModel = value;
                RaisePropertyChanged(() => this.SettingEncryptionViewModel);
            }
        }
    }
}
