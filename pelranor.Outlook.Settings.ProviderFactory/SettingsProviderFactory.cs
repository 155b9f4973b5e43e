/*
 * Decides where settings come from and hands out a provider for them. EvaluateSettingsLocation
 * takes the configured location or, failing that, the DNS lookup result, and keeps it in a field.
 * GetProvider uses that value to pick the first registered provider that claims it, and
 * initializes that provider. CanInitializeProvider tries a given location once and remembers
 * success or failure for each string. When asked about a different location, it clears the kept
 * one, so the next evaluation reads config and DNS again.
 */
using _prironor.ApplicationExtensions.Logging;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.Settings;

namespace pelranor.Outlook.Settings.ProviderFactory
{
	public class SettingsProviderFactory : ISettingsProviderFactory
	{
		private ICollection<ISettingsProvider> registeredProviders;
		private IPelranorOutlookConfig config;
		private IDnsLookupService dnsLookupService;
		private ILogger logger;

		/// <summary>
		/// Keyed by the exact location string with the default case-sensitive comparer, so each
		/// distinct spelling is tried once.
		/// </summary>
		private Dictionary<string, bool> providerInitializationCache = new Dictionary<string, bool>();


		private string evaluatedSettingsLocation;

		public SettingsProviderFactory(IServiceLocator serviceLocator, ILogger logger, IPelranorOutlookConfig config, IDnsLookupService dnsLookupService)
		{
			if (serviceLocator == null)
			{
				throw new ArgumentNullException("serviceLocator");
			}

			if (config == null)
			{
				throw new ArgumentNullException("config");
			}

			if (dnsLookupService == null)
			{
				throw new ArgumentNullException("dnsLookupService");
			}

			if (logger == null)
			{
				throw new ArgumentNullException("logger");
			}
			// Providers are copied once here; instances registered after construction are not
			// seen.
			this.registeredProviders = serviceLocator.GetAllInstances<ISettingsProvider>().ToList();
			this.config = config;
			this.dnsLookupService = dnsLookupService;
			this.logger = logger;
		}

		public bool CanInitializeProvider(string settingsLocation)
		{
			if (string.IsNullOrWhiteSpace(settingsLocation))
			{
				return false;
			}
			else if (!settingsLocation.Equals(evaluatedSettingsLocation, StringComparison.InvariantCultureIgnoreCase))
			{
				// Dropping the kept location forces EvaluateSettingsLocation to resolve again on
				// its next call.
				evaluatedSettingsLocation = null;
			}

			if (!providerInitializationCache.ContainsKey(settingsLocation))
			{
				try
				{
					// Any exception, including the one raised when no provider claims the
					// location, lands in the catch and caches false.
					this.registeredProviders.FirstOrDefault(p => p.CanHandleSettingsLocation(settingsLocation)).Initialize(settingsLocation);

					providerInitializationCache[settingsLocation] = true;
				}
				catch
				{
					return providerInitializationCache[settingsLocation] = false;
				}
			}

			return providerInitializationCache[settingsLocation];
		}

		public ISettingsProvider GetProvider()
		{
			string settingsLocation = EvaluateSettingsLocation();

			var provider = this.registeredProviders.FirstOrDefault(p => p.CanHandleSettingsLocation(settingsLocation));

			if (provider != null)
			{
				// Initialize runs on every call, not only the first.
				provider.Initialize(settingsLocation);
                return provider;
			}

			logger.Log("No settings provider has been registered", Category.Info, Priority.Low);
            throw new Exception("No settings provider has been registered");
		}

		public string EvaluateSettingsLocation()
		{
			if (string.IsNullOrWhiteSpace(evaluatedSettingsLocation))
			{
				if (!string.IsNullOrWhiteSpace(config.SettingsLocation))
				{
					this.evaluatedSettingsLocation = config.SettingsLocation;
				}
				else
				{
					var dnsResult = this.dnsLookupService.LookupSettingsLocation();

					if (!string.IsNullOrWhiteSpace(dnsResult))
					{
						this.evaluatedSettingsLocation = dnsResult;
					}
					else
					{
						this.logger.Log("No settings location has been provider. Factory cannot evaluate location!", Category.Info, Priority.Low);

						return null;
					}
				}
			}

			return evaluatedSettingsLocation;
		}
	}
}
