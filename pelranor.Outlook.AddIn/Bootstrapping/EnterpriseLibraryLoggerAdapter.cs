using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Logging;
using System.IO;

namespace pelranor.Outlook.AddIn.Bootstrapping
{
    /// <summary>
    /// Prism logger that writes through the static Enterprise Library Logger.
    /// </summary>
    class EnterpriseLibraryLoggerAdapter : ILoggerFacade
    {
        public EnterpriseLibraryLoggerAdapter()
        {
            // Initialize the enterprise library logger, needed to read logging configuration.
            // Dirty workaround for a well known behaviour of the library. 
            // see http://msdn.microsoft.com/en-us/library/dd203131(v=pandp.50).aspx
            Logger.SetLogWriter(new LogWriterFactory().Create(), true);
        }

        public void Log(string message, Category category, Priority priority)
        {
            // The Prism category name becomes the log category, and the priority is passed as its
            // numeric enum value.
            Logger.Write(message, category.ToString(), (int)priority);
        }
    }
}
