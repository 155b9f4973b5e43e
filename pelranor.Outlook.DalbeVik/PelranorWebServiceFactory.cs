/*
 * Builds import proxies from the dependency container and configures each one for a target
 * service: its URL, explicit credentials off, a user agent, SOAP 1.1 and a long timeout.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using System;
using System.Configuration;
using System.Web.Services.Protocols;
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.DalbeVik.EmailImportV2;


namespace pelranor.Outlook.DalbeVik
{
  public class PelranorWebServiceFactory : IPelranorWebServiceFactory
  {
    private const string DEFAULT_USER_AGENT = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; Touch; rv:11.0) like Gecko";

    private IDependencyContainer container;

    public PelranorWebServiceFactory(IDependencyContainer container)
    {
      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }
      this.container = container;
    }

    public PelranorSOAPEmailImportV2HandlerService Create(PelranorServiceSetting targetService)
    {
      // A new proxy first carries the URL from the application settings, which the next line
      // replaces.
      PelranorSOAPEmailImportV2HandlerService result = this.container.Resolve<PelranorSOAPEmailImportV2HandlerService>();
      result.Url = targetService.URI;
      // Set after the URL, so the explicit false is the final value even if the old URL was a
      // local one.
      result.UseDefaultCredentials = false;
      result.UserAgent = GetUserAgent();
      result.SoapVersion = SoapProtocolVersion.Soap11; // otherwise xsi:nil fails on IIS
      // In milliseconds, so 1000000 ms is 1000 seconds, about 16.7 minutes, per call.
      result.Timeout = 1000000;
      return result;
    }

    /// <summary>
    /// Gets the user agent from configuration to send to Pelranor.
    /// </summary>
    /// <returns>The user agent to send.</returns>
    private string GetUserAgent()
    {
      // A missing, empty or whitespace userAgent app setting falls back to the default string.
      var configuredUserAgent = ConfigurationManager.AppSettings["userAgent"];
      return string.IsNullOrWhiteSpace(configuredUserAgent) ? DEFAULT_USER_AGENT : configuredUserAgent;
    }
  }
}
