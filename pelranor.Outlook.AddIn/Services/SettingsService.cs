/*
 * Serves settings read-only by taking one ISettingsProvider from the factory at construction and
 * forwarding every lookup to it. GetSettings passes a null key through unchanged when none is
 * given, and StoreSetting throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.Common.Settings;

namespace pelranor.Outlook.AddIn.Services
{
    internal class SettingsService : ISettingsService
    {
        #region Fields

        private readonly ISettingsProvider settingsProvider;

        #endregion Fields

        #region Constructors, Destructors

        public SettingsService(ISettingsProviderFactory factory)
        {
            // A null factory fails here at construction instead of at the first lookup.
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }
            // The provider is resolved once and reused for every later call.
            settingsProvider = factory.GetProvider();
        }

        #endregion Constructors, Destructors

        #region Methods

        #region Public

        public Setting GetSetting(string key)
        {
            return settingsProvider.GetSetting(key);
        }

        public ICollection<Setting> GetSettings(string key = null)
        {
            return settingsProvider.GetSettings(key);
        }

        public void StoreSetting(Setting setting)
        {
            throw new NotSupportedException();
        }

        #endregion Public

        #endregion Methods
    }
}
