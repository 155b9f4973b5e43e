/*
 * Passes messages written to the application's ILogger on to Prism's ILoggerFacade, which Unity
 * injects; in this bootstrapper that is the Enterprise Library adapter from CreateLogger.
 */
using Microsoft.Practices.Prism.Logging;
using _prironor.ApplicationExtensions.Logging;
using Category = _prironor.ApplicationExtensions.Logging.Category;
using Priority = _prironor.ApplicationExtensions.Logging.Priority;

namespace pelranor.Outlook.AddIn.Bootstrapping
{
    class LoggerFacadeAdapter : ILogger
    {
        ILoggerFacade loggerfacade;

        public LoggerFacadeAdapter(ILoggerFacade loggerfacade)
        {
            this.loggerfacade = loggerfacade;
        }

        public void Log(string message, Category category, Priority priority)
        {
            // The casts convert by underlying numeric value, so the two Category enums and the two
            // Priority enums must keep matching values.
            this.loggerfacade.Log(message, (Microsoft.Practices.Prism.Logging.Category)category, (Microsoft.Practices.Prism.Logging.Priority)priority);
        }
    }
}
