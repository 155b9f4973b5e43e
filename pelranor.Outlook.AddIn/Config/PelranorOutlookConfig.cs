/*
 * Loads the "PelranorOutlookConfig" configuration section once per process. Before loading, it
 * copies user.config forward from the folder of the previous application version when the current
 * folder has none. It then takes LogFile from the first logging trace listener if that listener is
 * a rolling flat file. The properties read and write the section's attributes through the base
 * indexer. Bootstrapper registers the returned object as the IPelranorOutlookConfig instance.
 */
using _prironor.ApplicationExtensions.Config;
using _prironor.ApplicationExtensions.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Unity;
using System;
using System.Configuration;

namespace pelranor.Outlook.AddIn.Config
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using pelranor.Outlook.Common.Config;

    /// <summary>
    /// This is the "PelranorOutlookConfig" configuration section. It is loaded once per process and
    /// shared through the static field.
    /// </summary>
    internal class PelranorOutlookConfig : CustomSettingsBase, IPelranorOutlookConfig
    {
        private static PelranorOutlookConfig settings;

        private static object lockObject = new object();

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once settings is set, and the
        /// inner check stops a thread that waited from loading a second time. On failure the error
        /// is logged and rethrown, and settings stays null, so the next call tries again.
        /// </summary>
        public static PelranorOutlookConfig GetCurrentSettings(IUnityContainer container)
        {
            // Both services are resolved on every call, even when settings is already cached, so
            // ILogger must be registered before the first call.
            var logger = container.Resolve<ILogger>();
            var eventAggregator = container.Resolve<IEventAggregator>();

            if (settings == null)
            {
                lock (lockObject)
                {
                    if (settings == null)
                    {
                        try
                        {
                            UpgradeUserConfig(logger);

                            var loaded = GetCurrentSettings<PelranorOutlookConfig>("PelranorOutlookConfig");

                            // Only the first trace listener is examined; if it is not a
                            // RollingFlatFileTraceListenerData, LogFile stays null.
                            var traceListenerData = GetCurrentSettings<LoggingSettings>("loggingConfiguration").TraceListeners.FirstOrDefault();
                            if (traceListenerData != null)
                            {
                                var rollingFlatFileTraceListenerData = traceListenerData as RollingFlatFileTraceListenerData;
                                if (rollingFlatFileTraceListenerData != null)
                                {
                                    loaded.LogFile = rollingFlatFileTraceListenerData.FileName;
                                }
                            }

                            // Shared only once complete, so a caller that skips the lock never
                            // sees it without its LogFile.
                            settings = loaded;
                        }
                        catch (Exception e)
                        {
                            logger.Log(string.Format("Failed to load pelranor outlook configuration. Exception: {0}", e.Message), Category.Exception, Priority.High);
                            throw e;
                        }
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Set only during loading, from the logging configuration, and not stored as a section
        /// attribute.
        /// </summary>
        public string LogFile { get; private set; }

        [ConfigurationPropertyAttribute("SpecificDnsServer", IsRequired = false, DefaultValue = null)]
        public string SpecificDnsServer
        {
            get
            {
                return (string)this["SpecificDnsServer"];
            }

            set
            {
                this["SpecificDnsServer"] = value;
            }
        }

        [ConfigurationPropertyAttribute("SettingsLocation", IsRequired = false, DefaultValue = null)]
        public string SettingsLocation
        {
            get
            {
                return (string)this["SettingsLocation"];
            }

            set
            {
                this["SettingsLocation"] = value;
            }
        }

        [ConfigurationPropertyAttribute("IsSetupDone", IsRequired = false, DefaultValue = false)]
        public bool IsSetupDone
        {
            get
            {
                return (bool)this["IsSetupDone"];
            }

            set
            {
                this["IsSetupDone"] = value;
            }
        }

        [ConfigurationPropertyAttribute("EncryptionKeys")]
        [ConfigurationCollection(typeof(EncryptionKeyCollection), AddItemName = "EncryptionKey")]
        public EncryptionKeyCollection EncryptionKeys
        {
            get
            {
                return (EncryptionKeyCollection)this["EncryptionKeys"];
            }

            set
            {
                this["EncryptionKeys"] = value;
            }
        }

        /// <summary>
        /// Exposes the same collection through the interface type; this works only because
        /// EncryptionKeyCollection is an ICollection&lt;IEncryptionKeyElement&gt;.
        /// </summary>
        ICollection<IEncryptionKeyElement> IPelranorOutlookConfig.EncryptionKeys
        {
            get
            {
                return this.EncryptionKeys;
            }
        }

        [ConfigurationPropertyAttribute("IsAdminMode", IsRequired = false, DefaultValue = false)]
        public bool IsAdminMode
        {
            get
            {
                return (bool)this["IsAdminMode"];
            }

            set
            {
                this["IsAdminMode"] = value;
            }
        }

        void IPelranorOutlookConfig.Save()
        {
            base.Save();
        }

        private static void UpgradeUserConfig(ILogger logger)
        {
            Version currentVersion = null;

            try
            {
                var fileInfo = new FileInfo(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
                var currentDir = fileInfo.Directory;
                currentVersion = new Version(currentDir.Name);

                if (currentDir == null)
                {
                    return;
                }

                // new Version throws FormatException for a sibling folder whose name is not a
                // version, and the catch below then ends the upgrade.
                var lastDir = currentDir.Parent.GetDirectories().Select((dir) => new { dir, dirVer = new { dir, Ver = new Version(dir.Name) } })
                .Where((e) => e.dirVer.Ver < currentVersion)
                .OrderByDescending((e) => e.dirVer.Ver)
                .Select((e) => e.dir)
                .FirstOrDefault();
                if (lastDir == null)
                {
                    return;
                }

                var lastPath = lastDir.FullName + "\\" + "user.config";
                var currentPath = currentDir.FullName + "\\" + "user.config";
                if (!File.Exists(lastPath))
                {
                    return; // nothing to upgrade
                }

                if (File.Exists(currentPath))
                {
                    return; // nothing to do
                }

                if (!currentDir.Exists)
                {
                    Directory.CreateDirectory(currentDir.FullName);
                }

                // At this point the target file does not exist, because the earlier check returned
                // when it did.
                File.Copy(lastPath, currentPath, true);
                logger.Log(string.Format("Upgrade user configuration from {0} to {1}.", lastPath, currentPath), Category.Info, Priority.Low);
            }
            catch (Exception e)
            {
                var message = string.Format("Upgrade user configuration failed. Exception: {0}", e.Message);
                logger.Log(message, Category.Exception, Priority.High);
            }
        }
    }
}
