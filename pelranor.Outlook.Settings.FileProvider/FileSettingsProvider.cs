/*
 * Loads a JSON array of Setting objects from a local file path, keeps it in memory, and answers
 * read-only queries about it for the current user. Initialize must run before any read, because
 * only Initialize fills the settings list. Queries collect user-scoped matches first, then
 * group-scoped matches, then matches in every other scope. Queries by key also decrypt the
 * matching values. A single-key read passes more than one candidate to the settings filter to
 * choose one. Storing is refused.
 */
using _prironor.ApplicationExtensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.Common.Settings;

namespace pelranor.Outlook.Settings.FileProvider
{
    public class FileSettingsProvider : ISettingsProvider
    {
        /// <summary>
        /// Assigned only by Initialize, and protected so the web subclass can fill it; it stays
        /// null until then, so every query depends on Initialize having run first.
        /// </summary>
        protected IList<Setting> settings;
        private ICurrentUserContext currentUser;
        private readonly ISettingsFilter settingValidator;
        protected ILogger logger;
        private ISettingEncryption settingEncryption;

        public bool CanReadSetting { get; private set; }

        public bool CanStoreSetting { get; private set; }

        public FileSettingsProvider(ISettingsFilter settingValidator, ICurrentUserContext currentUser, ILogger logger, ISettingEncryption settingEncryption)
        {
            // The provider is read-only: reads are offered and StoreSetting always throws.
            this.CanStoreSetting = false;
            this.CanReadSetting = true;
            this.settingValidator = settingValidator;
            this.currentUser = currentUser;
            this.logger = logger;
            this.settingEncryption = settingEncryption;
        }

        public Setting GetSetting(string key)
        {
            try
            {
                // A non-blank key makes GetUserSettings return the matches decrypted, ordered
                // user, then group, then default scope.
                ICollection<Setting> settings = GetUserSettings(key);

                // The filter picks only when there are several candidates, for example a user
                // entry and a default entry for the same key.
                if (settings.Count > 1)
                {
                    return this.settingValidator.GetValidSetting(settings);
                }

                // Zero matches give null and one match gives that setting.
                return settings.FirstOrDefault();
            }
            catch (Exception e)
            {
                logger.Log(string.Format("Could not get setting for key \"{0}\".", key), Category.Exception, Priority.High);
                logger.Log(e.Message, Category.Exception, Priority.High);
                // Rethrowing after logging keeps the original exception and stack for the caller.
                throw;
            }
        }

        /// <summary>
        /// A null or blank key returns every setting visible to the user without decrypting them;
        /// any other key returns the key matches decrypted.
        /// </summary>
        public ICollection<Setting> GetSettings(string key = null)
        {
            return GetUserSettings(key);
        }

        public void StoreSetting(Setting setting)
        {
            throw new NotSupportedException("File settings provider does not support storing settings.");
        }

        private ICollection<Setting> GetUserSettings(string key)
        {
            ICollection<Setting> retVal;

            try
            {
                if (string.IsNullOrWhiteSpace(key))
                {
                    // User-scoped entries apply only when their scope identifiers include the
                    // current user's name.
                    var tmpPersonalProfile = settings.Where(f => f.Scope == Setting.ScopeValue.User &&
                                                             f.ScopeIdentifier.Contains(this.currentUser.UserName)).ToList();

                    // Group-scoped entries apply when any scope identifier equals any of the
                    // user's groups.
                    var tmpGroupProfile = settings.Where(f => f.Scope == Setting.ScopeValue.Group &&
                                                             f.ScopeIdentifier.Intersect(currentUser.Groups).Any()).ToList();

                    // Any scope other than User and Group counts as a default and is visible to
                    // everyone.
                    var tmpDefaultProfile = settings.Where(f => f.Scope != Setting.ScopeValue.User &&
                                                           f.Scope != Setting.ScopeValue.Group).ToList();

                    // The order of concatenation sets precedence: personal, then group, then
                    // default.
                    retVal = tmpPersonalProfile.Concat(tmpGroupProfile).Concat(tmpDefaultProfile).ToList();
                }
                else
                {
                    // A key matches itself or any child below it: "Mail" matches "Mail" and
                    // "Mail.Server" but not "Mailbox".
                    var tmpPersonalProfile = settings.Where(f => (f.Key.Equals(key) || f.Key.StartsWith(key + ".")) &&
                                                             f.Scope == Setting.ScopeValue.User &&
                                                             f.ScopeIdentifier.Contains(this.currentUser.UserName)).ToList();

                    var tmpGroupProfile = settings.Where(f => (f.Key.Equals(key) || f.Key.StartsWith(key + ".")) &&
                                                             f.Scope == Setting.ScopeValue.Group &&
                                                             f.ScopeIdentifier.Intersect(currentUser.Groups).Any()).ToList();

                    var tmpDefaultProfile = settings.Where(f => (f.Key.Equals(key) || f.Key.StartsWith(key + ".")) &&
                                                           f.Scope != Setting.ScopeValue.User &&
                                                           f.Scope != Setting.ScopeValue.Group).ToList();

                    var matchingSettings = tmpPersonalProfile.Concat(tmpGroupProfile).Concat(tmpDefaultProfile).ToList();
                    retVal = GetDecryptedSettings(matchingSettings);
                }

                return retVal;
            }
            catch (Exception e)
            {
                logger.Log("Could not get list of settings", Category.Exception, Priority.High);
                logger.Log(e.Message, Category.Exception, Priority.High);
                throw;
            }
        }

        private ICollection<Setting> GetDecryptedSettings(ICollection<Setting> settings)
        {
            foreach (var setting in settings)
            {
                // This changes the Setting objects themselves, which are the same objects held in
                // the loaded list, and then marks each of them Plain.
                setting.Value = this.settingEncryption.DecryptedSettingValue(setting);
                setting.Encrypted = Setting.EncryptionType.Plain;
            }
            return settings;
        }
        
        public virtual bool CanHandleSettingsLocation (string settingsLocation)
        {
            // A blank location throws an exception instead of returning false.
            if (string.IsNullOrWhiteSpace (settingsLocation)) {
                throw new ArgumentNullException ("settingsLocation");
            }

            // Accepts a Windows-style path with an optional drive or leading backslash root, then
            // folders that are ".", "..", or names without reserved characters that don't begin or
            // end with a dot or space, then a final name. For example, "C:\config\settings.json"
            // matches, but "C:\config\" fails because no final name follows.
            Regex validation = new Regex(@"^(([a-zA-Z]:|\\)\\)?(((\.)|(\.\.)|([^\\/:\*\?""\|<>\. ](([^\\/:\*\?""\|<>\. ])|([^\\/:\*\?""\|<>]*[^\\/:\*\?""\|<>\. ]))?))\\)*[^\\/:\*\?""\|<>\. ](([^\\/:\*\?""\|<>\. ])|([^\\/:\*\?""\|<>]*[^\\/:\*\?""\|<>\. ]))?$");
            return validation.IsMatch (settingsLocation);
        }

        public virtual void Initialize(string settingsLocation)
        {
            try
            {
                string jsonString = string.Empty;

                // The path goes straight to StreamReader, so a relative path resolves against the
                // process working directory.
                using (StreamReader streamReader = new StreamReader(settingsLocation))
                {
                    jsonString = streamReader.ReadToEnd();
                }

                // This replaces any list loaded earlier, and the file must hold a JSON array of
                // Setting objects.
                this.settings = JsonConvert.DeserializeObject<List<Setting>>(jsonString);

            }
            catch (Exception e)
            {
                logger.Log(string.Format("Exception reading settings file: {0}", e.Message), Category.Exception, Priority.High);

                // Any read or parse failure is wrapped, with the original exception kept as the
                // inner exception.
                throw new Exception("Cannot initialize FileSettingsProvider due to a problem with the settings location", e);
            }
        }
    }
}
