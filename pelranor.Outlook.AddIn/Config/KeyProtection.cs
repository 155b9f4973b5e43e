/*
 * Creates, stores, reads back and removes symmetric keys kept in the add-in configuration. Raw key
 * bytes are encrypted with DPAPI at machine scope plus extra entropy, Base64-encoded and stored as
 * an EncryptionKeyElement in outlookConfig.EncryptionKeys, and Save persists each change.
 * GetUnProtectKey runs the same path backwards: Base64 decode, then DPAPI decrypt. So it can only
 * read values written by ProtectAndSaveKey on the same machine with the same entropy. Failures are
 * logged and rethrown, and a failed decrypt also publishes a message event.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using _prironor.ApplicationExtensions.Events;
using _prironor.ApplicationExtensions.Logging;
using Microsoft.Practices.Prism.PubSubEvents;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Shared;

namespace pelranor.Outlook.AddIn.Config
{
    public class KeyProtection : IKeyProtection
    {
        #region Fields

        private readonly IPelranorOutlookConfig outlookConfig;
        private readonly ILogger logger;
        private readonly IEventAggregator eventAggregator;

        #endregion Fields

        #region Constructors, Destructors

        public KeyProtection(IPelranorOutlookConfig outlookConfig, ILogger logger, IEventAggregator eventAggregator)
        {
            this.outlookConfig = outlookConfig;
            this.logger = logger;
            this.eventAggregator = eventAggregator;
        }

        #endregion Constructors, Destructors

        #region Methods

        #region Public

        public IEncryptionKeyElement ProtectAndSaveKey(string keyName, bool canBeDeleted)
        {
            // Names are compared with ordinal string equality, so names that differ only in case
            // count as different keys.
            if (outlookConfig.EncryptionKeys.Any(f => f.Name == keyName))
            {
                logger.Log($"Key with keyName: {keyName} already exist.", Category.Exception, Priority.Medium);
                throw new ArgumentException("Key with keyName:" + keyName + " already exist.");
            }
            // IsNullOrWhiteSpace rejects null, empty and whitespace-only names such as "  ".
            if (string.IsNullOrWhiteSpace(keyName))
            {
                logger.Log($"Key with keyName: {keyName} is empty.", Category.Exception, Priority.Medium);
                throw new ArgumentException("KeyName must not be empty.");
            }

            try
            {
                //Generate the triple des key
                TripleDESCryptoServiceProvider tDESCryptoService = new TripleDESCryptoServiceProvider();

                byte[] protectedKey = Protect(tDESCryptoService.Key);
                // Value holds the Base64 text of the DPAPI output, not the raw key;
                // GetUnProtectKey decodes and decrypts it.
                EncryptionKeyElement newKey = new EncryptionKeyElement
                {
                    CanBeDeleted = canBeDeleted,
                    Value = GetString(protectedKey),
                    Name = keyName
                };
                outlookConfig.EncryptionKeys.Add(newKey);
                // Add only changes the in-memory collection; Save persists it.
                outlookConfig.Save();
                return newKey;
            }
            catch (Exception ex)
            {
                logger.Log($"Could not protect key: {ex.Message}", Category.Exception, Priority.High);
                throw;
            }
        }

        /// <summary>
        /// Stores a caller-supplied key, which must be Base64 text: GetBytes throws FormatException
        /// otherwise, and the catch below logs and rethrows it. For example, a 24-byte key is 32
        /// Base64 characters.
        /// </summary>
        public IEncryptionKeyElement ProtectAndSaveKey(string keyName, string key, bool canBeDeleted)
        {
            if (outlookConfig.EncryptionKeys.Any(f => f.Name == keyName))
            {
                logger.Log("Could not protect key that already exist", Category.Exception, Priority.Medium);
                throw new ArgumentException("Key with keyName:" + keyName + " already exist.");
            }
            if (string.IsNullOrWhiteSpace(keyName) || string.IsNullOrWhiteSpace(key))
            {
                logger.Log("Could not protect empty key", Category.Exception, Priority.Medium);
                throw new ArgumentException("KeyName and Key must not be empty.");
            }
            try
            {

                EncryptionKeyElement newKey = new EncryptionKeyElement();
                //protection byte value
                byte[] protectedKey = Protect(GetBytes(key));

                newKey.CanBeDeleted = canBeDeleted;
                newKey.Value = GetString(protectedKey);
                newKey.Name = keyName;

                outlookConfig.EncryptionKeys.Add(newKey);
                outlookConfig.Save();
                return newKey;
            }
            catch (Exception ex)
            {
                logger.Log($"Could not protect key that user set: {ex.Message}", Category.Exception, Priority.High);
                throw;
            }
        }

        public byte[] GetUnProtectKey(string keyName)
        {
            if (!outlookConfig.EncryptionKeys.Any(f => f.Name == keyName))
            {
                throw new ArgumentException("Key with keyName:" + keyName + " not exist.");
            }
            try
            {
                // The existence check above means First always finds a match; if names repeat, the
                // earliest entry wins.
                string storedKey = outlookConfig.EncryptionKeys.Where(f => f.Name == keyName).Select(f => f.Value).First();
                // Returns the original raw key bytes that were passed to Protect when the key was
                // saved.
                return Unprotect(GetBytes(storedKey));
            }
            catch (Exception ex)
            {
                // A decode or decrypt failure, such as a value protected on another machine,
                // publishes ShowMessageEvent so the UI can inform the user, then is logged and
                // rethrown.
                eventAggregator.GetEvent<ShowMessageEvent>().Publish("#EncryptionKeyNotValid");
                logger.Log($"Could not un protect key: {ex.Message}", Category.Exception, Priority.High);
                throw;
            }
        }

        /// <summary>
        /// Removes only the first entry whose name matches and whose CanBeDeleted is true. A
        /// missing or non-deletable name leaves the collection unchanged, but Save still runs. The
        /// break right after Remove ends enumeration as soon as the collection changes, so the loop
        /// never steps over a modified collection.
        /// </summary>
        public void DeleteKey(string keyName)
        {
            try
            {
                foreach (var item in outlookConfig.EncryptionKeys)
                {
                    if (item.CanBeDeleted && item.Name == keyName)
                    {
                        outlookConfig.EncryptionKeys.Remove(item);
                        break;
                    }
                }
                outlookConfig.Save();
            }
            catch (Exception ex)
            {
                logger.Log($"Could not delete key: {ex.Message}", Category.Exception, Priority.High);
                throw;
            }
        }

        #endregion Public

        #region Private

        private byte[] GetBytes(string str)
        {
            //key is base64 encoded
            return Convert.FromBase64String(str);
        }

        /// <summary>
        /// Encoding from offset 0 over the full length covers the whole array, so this is the
        /// inverse of GetBytes.
        /// </summary>
        private string GetString(byte[] bytes)
        {
            //key is base64 encoded
            return Convert.ToBase64String(bytes, 0, bytes.Length);
        }

        private byte[] Protect(byte[] data)
        {
            // Encrypts the data using Windows Data Protection API (DPAPI)
            // with DataProtectionScope.LocalMachine.

            try
            {
                // With LocalMachine scope, any process on this computer can decrypt the result,
                // provided it supplies the same entropy bytes to Unprotect.
                return ProtectedData.Protect(data, Constants.s_aditionalEntropy, DataProtectionScope.LocalMachine);
            }
            catch (CryptographicException cryptographicException)
            {
                logger.Log($"Could not protect key: {cryptographicException.Message}", Category.Exception, Priority.High);
                throw;
            }
        }

        private byte[] Unprotect(byte[] data)
        {
            try
            {
                return ProtectedData.Unprotect(data, Constants.s_aditionalEntropy, DataProtectionScope.LocalMachine);
            }
            catch (CryptographicException cryptographicException)
            {
                logger.Log($"Could not Unprotect key: {cryptographicException.Message}", Category.Exception, Priority.High);
                throw;
            }
        }

        #endregion Private

        #endregion Methods
    }
}
