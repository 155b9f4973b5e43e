using System.Collections.Generic;

namespace pelranor.Outlook.Common.Entities
{
    /// <summary>
    /// One entry of the settings file; dotted keys group the fields of one thing
    /// (PelranorServiceV2.&lt;name&gt;.URI).
    /// </summary>
    public class Setting
    {
        public enum ScopeValue
        {
            Default,
            Group,
            User
        }

        public enum EncryptionType
        {
            Plain,
            SYMETRIC,
            ASSYMETRIC
        }

        public class EncryptionParameter
        {
            public string KeyName { get; set; }

            /// <summary>
            /// The initialisation vector as Base64.
            /// </summary>
            public string IV { get; set; }
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public ScopeValue Scope { get; set; }

        /// <summary>
        /// The user or group names the entry applies to.
        /// </summary>
        public List<string> ScopeIdentifier { get; set; } = new List<string>();

        public EncryptionType Encrypted { get; set; }

        public EncryptionParameter EncryptionParameters { get; set; }
    }

    /// <summary>
    /// An archive service that the e-mails can be sent to.
    /// </summary>
    public class PelranorServiceSetting
    {
        public string Name { get; set; }

        public string URI { get; set; }

        public string Key { get; set; }
    }
}
