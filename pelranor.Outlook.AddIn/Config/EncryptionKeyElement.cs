/*
 * Defines one named key entry in the configuration section: a required value attribute holding the
 * stored key text and an optional canBeDeleted flag that defaults to false. Both properties read
 * and write the ConfigurationElement property bag by attribute name.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using pelranor.Outlook.Common.Config;

namespace pelranor.Outlook.AddIn.Config
{
    public class EncryptionKeyElement : NamedConfigurationElement, IEncryptionKeyElement
    {
        #region Interface Implementations

        #region IEncryptionKeyElement

        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            get { return (string)this["value"]; }
            set { this["value"] = value; }
        }

        [ConfigurationProperty("canBeDeleted", IsRequired = false, DefaultValue = false)]
        public bool CanBeDeleted
        {
            get { return (bool)this["canBeDeleted"]; } 
            set { this["canBeDeleted"] = value; }
        }

        #endregion IEncryptionKeyElement

        #endregion Interface Implementations
    }
}
