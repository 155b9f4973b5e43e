using System.Configuration;

namespace _prironor.ApplicationExtensions.Config
{
    /// <summary>
    /// A configuration section read from the per-user configuration (which falls back on the
    /// application's), and saved into the user's file.
    /// </summary>
    public abstract class CustomSettingsBase : ConfigurationSection
    {
        private System.Configuration.Configuration configuration;

        public static T GetCurrentSettings<T>(string sectionName) where T : ConfigurationSection
        {
            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            var section = configuration.GetSection(sectionName) as T;
            if (section is CustomSettingsBase settings)
            {
                settings.configuration = configuration;
            }
            return section;
        }

        public void Save()
        {
            this.configuration.Save(ConfigurationSaveMode.Modified);
        }
    }
}
