/*
 * Prism module whose Initialize registers the DNS lookup service and the settings provider factory
 * in the dependency container, so both can be resolved through their interfaces.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using Microsoft.Practices.Prism.Modularity;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.Settings;

namespace pelranor.Outlook.Settings.ProviderFactory.Modularity
{
	public class SettingsProviderFactoryModule : IModule
	{
		private readonly IDependencyContainer container;

		public SettingsProviderFactoryModule(IDependencyContainer container)
		{
			this.container = container;
		}

		public void Initialize()
		{
			this.container.RegisterType<IDnsLookupService, DnsLookupService>();
			this.container.RegisterType<ISettingsProviderFactory, SettingsProviderFactory>();
		}
	}
}
