/*
 * Prism module that, on initialization, registers the local-file provider and the web-file
 * provider as named singleton ISettingsProvider implementations, so callers resolve either one by
 * its registration name.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using Microsoft.Practices.Prism.Modularity;
using pelranor.Outlook.Common.Settings;

namespace pelranor.Outlook.Settings.FileProvider.Modularity
{
    public class FileSettingsProviderModule : IModule
    {
        private readonly IDependencyContainer container;

        public FileSettingsProviderModule(IDependencyContainer container)
        {
            this.container = container;
        }

        #region IModule Members

        public void Initialize()
        {
            // Both share one interface, so the registration names must stay distinct to tell them
            // apart.
            container.RegisterType<ISettingsProvider, FileSettingsProvider>("FileSettingsProvider", LifetimeManager.Singleton);
            container.RegisterType<ISettingsProvider, WebFileSettingsProvider>("WebFileSettingsProvider", LifetimeManager.Singleton);
        }

        #endregion IModule Members
    }
}
