/*
 * Encrypts or decrypts a Setting's value according to its Encrypted type. For symmetric settings,
 * the named key is unprotected through IKeyProtection and used with the Base64 IV from the
 * setting's EncryptionParameters. Asymmetric settings throw NotSupportedException, and any other
 * type returns the value unchanged. Every failure is logged and rethrown.
 */
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Entities;
using _prironor.ApplicationExtensions.Logging;
using System;

namespace pelranor.Outlook.AddIn.Config
{
    public class SettingEncryption : ISettingEncryption
    {
        private IKeyProtection keyProtection;

        private ISymmetricEncryption symmetricEncryption;

        private ILogger logger;

        public SettingEncryption(IKeyProtection keyProtection, ISymmetricEncryption symmetricEncryption, ILogger logger)
        {
            this.keyProtection = keyProtection;
            this.symmetricEncryption = symmetricEncryption;
            this.logger = logger;
        }

        /// <summary>
        /// The ciphertext bytes are returned as Base64 text; DecryptedSettingValue passes the
        /// stored string straight to ISymmetricEncryption, which must accept that form.
        /// </summary>
        public string EncryptSettingValue(Setting setting)
        {
            try
            {
                string value = setting.Value;
                var encryptionParameter = setting.EncryptionParameters;

                if (setting.Encrypted == Setting.EncryptionType.SYMETRIC)
                {
                    var unprotectedKey = this.keyProtection.GetUnProtectKey(encryptionParameter.KeyName);
                    // The IV is stored as Base64 and decoded here; text that is not valid Base64
                    // throws FormatException, which the catch logs and rethrows.
                    var encryptedValue = this.symmetricEncryption.EncryptSettingValue(unprotectedKey, value, Convert.FromBase64String(encryptionParameter.IV));
                    return GetString(encryptedValue);
                }
                else if (setting.Encrypted == Setting.EncryptionType.ASSYMETRIC)
                {
                    // The catch below logs again, so this case writes three log entries before the
                    // exception propagates.
                    logger.Log("PKI encryption is not supported yet", Category.Exception, Priority.Medium);
                    throw new NotSupportedException("PKI encryption is not supported yet.");
                }
                else
                {
                    return setting.Value;
                }
            }
            catch (Exception ex)
            {
                logger.Log("Could not encrypt setting", Category.Exception, Priority.High);
                logger.Log(ex.Message, Category.Exception, Priority.High);
                // A bare throw rethrows the original exception with its stack trace.
                throw;
            }
        }

        public string DecryptedSettingValue(Setting setting)
        {
            try
            {
                string value = setting.Value;
                var encryptionParameter = setting.EncryptionParameters;

                if (setting.Encrypted == Setting.EncryptionType.SYMETRIC)
                {
                    var unprotectedKey = this.keyProtection.GetUnProtectKey(encryptionParameter.KeyName);
                    return this.symmetricEncryption.DecryptedSettingValue(unprotectedKey, value, Convert.FromBase64String(encryptionParameter.IV));
                }
                else if (setting.Encrypted == Setting.EncryptionType.ASSYMETRIC)
                {
                    throw new NotSupportedException("PKI encryption is not supported yet.");
                }
                else
                {
                    return setting.Value;
                }
            }
            catch (Exception ex)
            {
                logger.Log("Could not decrypt setting", Category.Exception, Priority.High);
                logger.Log(ex.Message, Category.Exception, Priority.High);
                throw;
            }
        }

        private string GetString(byte[] bytes)
        {
            // Encodes the whole array, so an empty ciphertext gives an empty string.
            return Convert.ToBase64String(bytes, 0, bytes.Length);
        }
    }
}
