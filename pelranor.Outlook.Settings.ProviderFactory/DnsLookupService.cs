/*
 * Resolves the settings location from a DNS SRV record under the machine's domain, using the DNS
 * server named in configuration or the resolver's default. LookupSettingsLocation returns the
 * first SRV target without its trailing dot, or logs and returns null when the query reports an
 * error or finds no record.
 */
using _prironor.ApplicationExtensions.Logging;
using _prironor.DnsResolver;
using System;
using System.Linq;
using pelranor.Outlook.Common.Services;

namespace pelranor.Outlook.Settings.ProviderFactory
{
	using Common.Config;
	using System.Net.NetworkInformation;

	public class DnsLookupService : IDnsLookupService
	{
		private IPelranorOutlookConfig settings;
		private ILogger logger;
		private Resolver resolver;
		private const string SRVNAME = "_pelranor._tcp";

		public DnsLookupService(IPelranorOutlookConfig settings, ILogger logger)
		{
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			if (logger == null)
			{
				throw new ArgumentNullException("logger");
			}

			this.settings = settings;
			this.logger = logger;

			if (!string.IsNullOrWhiteSpace(settings.SpecificDnsServer))
			{
				this.resolver = new Resolver(settings.SpecificDnsServer);
			}
			else
			{
				this.resolver = new Resolver();
			}
		}

		public string LookupSettingsLocation()
		{
			var domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
			// With domain corp.local this gives _pelranor._tcp.corp.local., where the trailing dot
			// makes the name absolute.
			var query = $"{SRVNAME}.{domainName}.";

			var response = this.resolver.Query(query, QType.SRV);

			if (!string.IsNullOrWhiteSpace(response.Error))
			{
				this.logger.Log($"Error occured during dns lookup: {response.Error}", Category.Info, Priority.Low);
				return null;
			}
			else if (response.RecordsSRV.Any())
			{
				var srv = response.RecordsSRV.First();

				// SRV targets end with a root dot, so host.corp. becomes host.corp; only the first
				// record is used, whatever its priority or weight.
				return srv.TARGET.Substring(0, srv.TARGET.Length - 1);
			}

			this.logger.Log($"No srv record available for: {query}", Category.Info, Priority.Low);

			return null;
		}
	}
}
