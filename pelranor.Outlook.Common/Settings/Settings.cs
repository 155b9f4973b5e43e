/*
 * Reads and stores settings through location-specific providers behind a service. It picks the
 * entry that counts among several for one key by scope, builds the archive service list from
 * dotted keys, and reports the current Windows user and groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using pelranor.Outlook.Common.Entities;

namespace pelranor.Outlook.Common.Settings
{
    public interface ISettingsProvider
    {
        bool CanReadSetting { get; }

        bool CanStoreSetting { get; }

        Setting GetSetting(string key);

        ICollection<Setting> GetSettings(string key = null);

        void StoreSetting(Setting setting);

        bool CanHandleSettingsLocation(string settingsLocation);

        void Initialize(string settingsLocation);
    }

    public interface ISettingsProviderFactory
    {
        bool CanInitializeProvider(string settingsLocation);

        ISettingsProvider GetProvider();

        string EvaluateSettingsLocation();
    }

    public interface ISettingsService
    {
        Setting GetSetting(string key);

        ICollection<Setting> GetSettings(string key = null);

        void StoreSetting(Setting setting);
    }

    public static class SettingsServiceExtensions
    {
        public const string PelranorServiceV2 = "PelranorServiceV2";

        /// <summary>
        /// The archive services: the settings PelranorServiceV2.&lt;name&gt;.URI and .Key, one service per
        /// name; where several entries give a field, the first (the most specific) counts.
        /// </summary>
        public static IList<PelranorServiceSetting> GetPelranorServiceV2Settings(this ISettingsService settingsService)
        {
            // Cuts off the prefix and its dot and splits the rest, keeping only two-part
            // remainders. PelranorServiceV2.Main.URI gives [Main, URI], while
            // PelranorServiceV2.Main.Old.URI gives three parts and is dropped. A key no longer
            // than the prefix makes Substring throw.
            var fields = settingsService.GetSettings(PelranorServiceV2)
                .Select(s => new { Parts = s.Key.Substring(PelranorServiceV2.Length + 1).Split('.'), s.Value })
                .Where(f => f.Parts.Length == 2)
                .ToList();
            // Names appear in first-seen order. A name with only a URI entry gets a null Key, and
            // the reverse.
            return fields.Select(f => f.Parts[0]).Distinct()
                .Select(name => new PelranorServiceSetting
                {
                    Name = name,
                    URI = fields.FirstOrDefault(f => f.Parts[0] == name && f.Parts[1] == nameof(PelranorServiceSetting.URI))?.Value,
                    Key = fields.FirstOrDefault(f => f.Parts[0] == name && f.Parts[1] == nameof(PelranorServiceSetting.Key))?.Value
                })
                .ToList();
        }
    }

    public interface ISettingsFilter
    {
        Setting GetValidSetting(ICollection<Setting> settings);
    }

    /// <summary>
    /// Of several entries for one key, the user's wins over a group's, and a group's over everyone's.
    /// </summary>
    public class SettingsFilter : ISettingsFilter
    {
        public Setting GetValidSetting(ICollection<Setting> settings)
        {
            // Ranks User 2, Group 1 and Default 0. OrderByDescending keeps the input order among
            // equal ranks, so of two user entries the earlier wins. An empty collection gives
            // null.
            return settings.OrderByDescending(s => s.Scope == Setting.ScopeValue.User ? 2 : s.Scope == Setting.ScopeValue.Group ? 1 : 0).FirstOrDefault();
        }
    }

    public interface ICurrentUserContext
    {
        string UserName { get; }

        IEnumerable<string> Groups { get; }
    }

    /// <summary>
    /// The user's name and groups as this machine gives them.
    /// </summary>
    public class CurrentUserContext : ICurrentUserContext
    {
        public CurrentUserContext()
        {
            this.UserName = Environment.UserName;
            try
            {
                // A domain prefix is cut, so DOMAIN\Staff becomes Staff. ToList runs the
                // translation inside the try. A group that cannot be mapped to an account name
                // throws there, and the catch then leaves the whole list empty, not only that
                // group.
                this.Groups = WindowsIdentity.GetCurrent().Groups?
                    .Select(g => g.Translate(typeof(NTAccount)).Value.Split('\\').Last())
                    .ToList() ?? new List<string>();
            }
            catch (Exception)
            {
                this.Groups = new List<string>();
            }
        }

        public string UserName { get; }

        public IEnumerable<string> Groups { get; }
    }
}
