/*
 * Declares the contracts for the add-in's configuration and its protected values. The config
 * section holds the DNS, setup, admin, log and encryption-key entries. Named keys are protected in
 * that configuration. Setting values are encrypted symmetrically with a key and an IV, either
 * directly or per setting.
 */
using System.Collections.Generic;
using pelranor.Outlook.Common.Entities;

namespace pelranor.Outlook.Common.Config
{
    /// <summary>
    /// The add-in's own configuration section.
    /// </summary>
    public interface IPelranorOutlookConfig
    {
        string SpecificDnsServer { get; set; }

        string SettingsLocation { get; set; }

        bool IsSetupDone { get; set; }

        bool IsAdminMode { get; set; }

        ICollection<IEncryptionKeyElement> EncryptionKeys { get; }

        string LogFile { get; }

        void Save();
    }

    public interface IEncryptionKeyElement
    {
        string Name { get; set; }

        string Value { get; set; }

        bool CanBeDeleted { get; set; }
    }

    /// <summary>
    /// Keeps the encryption keys protected in the configuration.
    /// </summary>
    public interface IKeyProtection
    {
        IEncryptionKeyElement ProtectAndSaveKey(string keyName, bool canBeDeleted);

        IEncryptionKeyElement ProtectAndSaveKey(string keyName, string key, bool canBeDeleted);

        byte[] GetUnProtectKey(string keyName);

        void DeleteKey(string keyName);
    }

    public interface ISymmetricEncryption
    {
        /// <summary>
        /// Encryption returns raw bytes, while decryption takes a string that its summary gives as
        /// Base64, so callers convert between the two.
        /// </summary>
        byte[] EncryptSettingValue(byte[] key, string value, byte[] iv);

        /// <summary>
        /// Decrypts the Base64 ciphertext.
        /// </summary>
        string DecryptedSettingValue(byte[] key, string value, byte[] iv);

        byte[] GenerateIV();
    }

    public interface ISettingEncryption
    {
        string EncryptSettingValue(Setting setting);

        string DecryptedSettingValue(Setting setting);
    }
}
