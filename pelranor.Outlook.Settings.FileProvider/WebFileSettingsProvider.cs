/*
 * Variant of the file settings provider that downloads the same JSON array of settings from a URL
 * instead of reading a local path. Querying, precedence, filtering and decryption are inherited
 * unchanged. This class only supplies its own location check and its own loader, which fills the
 * base class's settings list.
 */
using System;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using pelranor.Outlook.Common.Settings;
using pelranor.Outlook.Common.Entities;
using _prironor.ApplicationExtensions.Logging;
using pelranor.Outlook.Common.Config;

namespace pelranor.Outlook.Settings.FileProvider
{
    public class WebFileSettingsProvider : FileSettingsProvider
    {
        public WebFileSettingsProvider(ISettingsFilter settingValidator, ICurrentUserContext currentUser, ILogger logger, ISettingEncryption settingEncryption) : base(settingValidator, currentUser, logger, settingEncryption)
        {
        }

        public override bool CanHandleSettingsLocation (string settingsLocation)
        {
            if (string.IsNullOrWhiteSpace (settingsLocation)) {
                throw new ArgumentNullException ("settingsLocation");
            }

            // The pattern is unanchored, so a match anywhere in the string counts. It needs at
            // least two allowed characters followed by .json, .config or .cfg, such as a URL
            // ending in "/app/settings.json", and a query string may follow.
            Regex validation = new Regex(@"[-a-zA-Z0-9@:%_\+\.~#?&//=]{2,256}(\.[a-z]{2,6}\b(\/)?[-a-zA-Z0-9@:%_\+.~#?&//=]*)?(\.json|\.config|\.cfg)(\?([-a-zA-Z0-9@:%_\+.~#?&//=]+)|)");
            return validation.IsMatch (settingsLocation);
        }

        public override void Initialize(string settingsLocation)
        {
            try
            {
                string jsonString = string.Empty;

                using (WebClient webClient = new WebClient())
                {
                    // The response body is read fully as text and then parsed into the inherited
                    // settings list, replacing any earlier one.
                    Stream stream = webClient.OpenRead(settingsLocation);

                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        jsonString = streamReader.ReadToEnd();
                    }
                    this.settings = JsonConvert.DeserializeObject<System.Collections.Generic.List<Setting>>(jsonString);
                }
            }
            catch (Exception e)
            {
                this.logger.Log(string.Format("Exception reading settings file from web: {0}", e.Message), Category.Exception, Priority.High);

                // Download and parse failures are wrapped, with the original exception kept as the
                // inner exception.
                throw new Exception("Cannot initialize WebFileSettingsProvider due to a problem with the settings location", e);
            }
        }
    }
}
