/*
 * Tests the setting encryption helper. A key is generated from a passphrase and used with a
 * generated IV to encrypt a value. The add-in side then decrypts that value once the key has been
 * protected and saved under a unique name.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Unity;
using pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Entities;
using Xunit;

namespace pelranor.Tests
{
    [Collection("config")]
    public class SettingEncryptionHelperTests
    {
        [Fact]
        public async Task GenerateDerivesA32ByteKeyFromThePassphraseOnceOneIsTyped()
        {
            var viewModel = new KeyGenerationViewModel();
            var generate = (DelegateCommand)viewModel.GenerateKeyCommand;
            // Generation stays disabled until a passphrase is typed.
            Assert.False(generate.CanExecute());

            viewModel.KeyInitializer = "correct horse battery staple";
            Assert.True(generate.CanExecute());
            await generate.Execute();

            // The key is a Base64 string encoding 32 bytes.
            Assert.Equal(32, Convert.FromBase64String(viewModel.Key).Length);
            var again = new KeyGenerationViewModel { KeyInitializer = "correct horse battery staple" };
            await ((DelegateCommand)again.GenerateKeyCommand).Execute();
            // Two runs with the same passphrase give different keys, so the key does not depend on
            // the passphrase alone.
            Assert.NotEqual(viewModel.Key, again.Key);
        }

        [Fact]
        public async Task AValueEncryptedHereIsDecryptedByTheAddInWithTheProtectedKey()
        {
            var keys = new KeyGenerationViewModel { KeyInitializer = "archive passphrase" };
            await ((DelegateCommand)keys.GenerateKeyCommand).Execute();
            var viewModel = new SettingEncryptionViewModel(new RijndaelManagedEncryption());
            var encrypt = (DelegateCommand)viewModel.EncryptValueCommand;

            await ((DelegateCommand)viewModel.GenerateIVCommand).Execute();
            // The IV is 16 bytes, Base64 encoded.
            Assert.Equal(16, Convert.FromBase64String(viewModel.InitializationVector).Length);
            viewModel.Key = keys.Key;
            // With a key but no value, encryption stays disabled.
            Assert.False(encrypt.CanExecute());
            viewModel.Value = "s3cret value";
            Assert.True(encrypt.CanExecute());
            // A key that is not Base64 and a 10-byte key both fail: no encrypted value is set, and
            // the indexer returns a validation error for EncryptedValue.
            foreach (var typo in new[] { "not base64", Convert.ToBase64String(new byte[10]) })
            {
                viewModel.Key = typo;
                await encrypt.Execute();
                Assert.Null(viewModel.EncryptedValue);
                Assert.NotNull(viewModel[nameof(viewModel.EncryptedValue)]);
            }
            viewModel.Key = keys.Key;
            await encrypt.Execute();
            // Encrypting again with the valid key clears that error.
            Assert.Null(viewModel[nameof(viewModel.EncryptedValue)]);

            var container = SettingsTests.CreateContainer(null);
            // A unique key name keeps this run from touching other stored keys; the finally block
            // deletes it again.
            var keyName = "helper-" + Guid.NewGuid().ToString("N");
            container.Resolve<IKeyProtection>().ProtectAndSaveKey(keyName, keys.Key, true);
            try
            {
                // The setting names the key by its stored name and carries the helper's IV, which
                // lets the add-in decrypt it with the protected key.
                var setting = new Setting
                {
                    Value = viewModel.EncryptedValue,
                    Encrypted = Setting.EncryptionType.SYMETRIC,
                    EncryptionParameters = new Setting.EncryptionParameter { KeyName = keyName, IV = viewModel.InitializationVector }
                };
                Assert.Equal("s3cret value", container.Resolve<ISettingEncryption>().DecryptedSettingValue(setting));
            }
            finally
            {
                container.Resolve<IKeyProtection>().DeleteKey(keyName);
            }
        }
    }
}
