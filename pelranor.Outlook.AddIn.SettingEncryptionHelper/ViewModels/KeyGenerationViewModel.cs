/*
 * Derives a Base64 key from a passphrase the user types. GenerateKeyCommand can run only while
 * KeyInitializer holds non-whitespace text. Running it fills the shared salt with random bytes,
 * stretches the passphrase with PBKDF2 (SHA-256, 100000 iterations) into 32 bytes, and publishes
 * the result through Key with change notification.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels
{
    using System;
    using System.Security.Cryptography;
    using System.Windows.Input;
    using _prironor.WpfExtensions.ViewModels;
    using Microsoft.Practices.Prism.Commands;

    public class KeyGenerationViewModel : BaseViewModel
    {
        string keyInitializer;
        string key;
        ICommand generateKeyCommand;
        /// <summary>
        /// Static, so all instances share one buffer. Each key generation overwrites its 16 bytes,
        /// so it holds the salt of the latest key.
        /// </summary>
        public static byte[] salt = new byte[16];

        public KeyGenerationViewModel()
        {
            GenerateKeyCommand = new DelegateCommand(GenerateKey, () => !string.IsNullOrWhiteSpace(KeyInitializer));
        }

        public string KeyInitializer
        {
            get
            {
                return keyInitializer;
            }
            set
            {
                keyInitializer = value;
                // The cast on the next line needs GenerateKeyCommand to hold a DelegateCommand, so
                // its can-run check is re-evaluated.
                RaisePropertyChanged(() => KeyInitializer);
                ((DelegateCommand)GenerateKeyCommand).RaiseCanExecuteChanged();
            }
        }

        public string Key
        {
            get
            {
                return key;
            }
            private set
            {
                key = value;
                RaisePropertyChanged(() => Key);
            }
        }

        public ICommand GenerateKeyCommand
        {
            get
            {
                return generateKeyCommand;
            }
            set
            {
                generateKeyCommand = value;
                RaisePropertyChanged(() => GenerateKeyCommand); 
            }
        }

        private void GenerateKey()
        {
            // Each key gets a fresh random salt, so the same passphrase never gives the same key.
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            // 32 bytes encode to 44 Base64 characters, ending in one '=' pad.
            Key = Convert.ToBase64String(new Rfc2898DeriveBytes(KeyInitializer, salt, 100000, HashAlgorithmName.SHA256).GetBytes(32)); //You can specify the length in bytes
        }
    }
}
