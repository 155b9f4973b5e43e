/*
 * Encrypts one setting value with a key and initialization vector entered as Base64 text.
 * EncryptValueCommand can run only while Key, InitializationVector and Value all hold
 * non-whitespace text, and each of their setters re-checks this. GenerateIVCommand fills the IV
 * from the injected ISymmetricEncryption. Encrypting decodes the key and IV and passes them with
 * the plain text to the same encryptor. The cipher bytes appear as Base64 in EncryptedValue, or as
 * an error on that property when decoding or the cipher fails.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels
{
    using System;
    using System.Security.Cryptography;
    using System.Windows.Input;
    using _prironor.WpfExtensions.ViewModels;
    using Microsoft.Practices.Prism.Commands;
    using pelranor.Outlook.Common.Config;

    public class SettingEncryptionViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected; the same object serves both GenerateIV and EncryptValue.
        /// </summary>
        ISymmetricEncryption encryptor;
        string key;
        string initializationVector;
        string value;
        string encryptedValue;
        ICommand encryptValueCommand;
        ICommand generateIVCommand;
        
        public SettingEncryptionViewModel(ISymmetricEncryption encryptor)
        {
            this.encryptor = encryptor;
            // The check reads the properties at call time, but the UI only asks again when a
            // setter calls RaiseCanExecuteChanged.
            EncryptValueCommand = new DelegateCommand(EncryptValue, () => !string.IsNullOrWhiteSpace(Key) && !string.IsNullOrWhiteSpace(InitializationVector) && !string.IsNullOrWhiteSpace(Value));
            GenerateIVCommand = new DelegateCommand(GenerateIV);
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
                RaisePropertyChanged(() => Key);
                ((DelegateCommand)EncryptValueCommand).RaiseCanExecuteChanged();
            }
        }

        public string InitializationVector 
        { 
            get
            {
                return initializationVector;
            }
            set
            {
                initializationVector = value;
                RaisePropertyChanged(() => InitializationVector);
                ((DelegateCommand)EncryptValueCommand).RaiseCanExecuteChanged();
            }
        }
        
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                RaisePropertyChanged(() => Value);
                ((DelegateCommand)EncryptValueCommand).RaiseCanExecuteChanged();
            }
        }
        
        public string EncryptedValue
        {
            get
            {
                return encryptedValue;
            }
            private set
            {
                encryptedValue = value;
                RaisePropertyChanged(() => EncryptedValue);
            }
        }
        
        public ICommand EncryptValueCommand
        {
            get
            {
                return encryptValueCommand;
            }
            set
            {
                encryptValueCommand = value;
                RaisePropertyChanged(() => EncryptValueCommand); 
            }
        }
        
        public ICommand GenerateIVCommand
        {
            get
            {
                return generateIVCommand;
            }
            set
            {
                generateIVCommand = value;
                RaisePropertyChanged(() => GenerateIVCommand); 
            }
        }
        
        private void EncryptValue()
        {
            // Removes errors from the previous attempt first, so a successful run leaves no stale
            // message.
            ClearErrors();
            try
            {
                // A key from the key-generation view, 44 Base64 characters, decodes back to 32
                // bytes here. The encryptor's output bytes are re-encoded to Base64.
                EncryptedValue = Convert.ToBase64String(encryptor.EncryptSettingValue(Convert.FromBase64String(Key), this.Value, Convert.FromBase64String(InitializationVector)));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                // A key or IV that is not Base64, or not of a size the cipher takes, is shown at the result.
                AddError(nameof(EncryptedValue), ex.Message, false);
                // Clears the result so that a value from an earlier run does not sit beside the
                // error. Other exception types are not caught here.
                EncryptedValue = null;
            }
        }

        private void GenerateIV()
        {
            // Assigned through the property setter, so the encrypt command's can-run state is
            // refreshed.
            InitializationVector = Convert.ToBase64String(encryptor.GenerateIV());
        }
    }
}
