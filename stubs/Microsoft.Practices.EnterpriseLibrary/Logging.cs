// Stand-in for Enterprise Library 6's logging (Microsoft.Practices.EnterpriseLibrary.Logging): the log
// writer made from the `loggingConfiguration` section appends a line per entry to the file of the
// configured rolling flat file listener.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogWriter : IDisposable
    {
        private readonly object sync = new object();

        public LogWriter(string filePath)
        {
            this.FilePath = filePath;
        }

        /// <summary>The file the entries go to; null writes nothing.</summary>
        public string FilePath { get; }

        public void Write(object message, string category, int priority)
        {
            if (this.FilePath == null)
            {
                return;
            }
            lock (this.sync)
            {
                var directory = Path.GetDirectoryName(this.FilePath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // Writes one fixed-format line per call, without the filters, category routing,
                // formatter or rolling of the library's LogWriter.
                File.AppendAllText(this.FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {category} {priority} {message}{Environment.NewLine}");
            }
        }

        public void Dispose()
        {
        }
    }

    public class LogWriterFactory
    {
        public LogWriter Create()
        {
            var settings = ConfigurationManager.GetSection("loggingConfiguration") as LoggingSettings;
            // Only the first rolling flat file listener is used, while the library builds every
            // configured listener.
            var listener = settings?.TraceListeners.OfType<RollingFlatFileTraceListenerData>().FirstOrDefault();
            if (listener == null)
            {
                return new LogWriter(null);
            }
            var fileName = Environment.ExpandEnvironmentVariables(listener.FileName);
            return new LogWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
        }
    }

    public static class Logger
    {
        private static LogWriter writer;

        public static void SetLogWriter(LogWriter logWriter, bool throwIfSet = true)
        {
            if (writer != null && throwIfSet)
            {
                throw new InvalidOperationException("The log writer is already set.");
            }
            writer = logWriter;
        }

        public static void Write(object message, string category, int priority)
        {
            (writer ?? throw new InvalidOperationException("The log writer has not been set.")).Write(message, category, priority);
        }
    }
}
