/*
 * Gives typed, static access to the localized strings stored in this assembly's ApplicationStrings
 * resource. Every string property passes its own name as the key to one shared ResourceManager,
 * together with the Culture override, so text is read from the resource data on every call. App
 * reads MsgBoxTitle and UnhandledException here for its error dialog.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.Resources
{
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;


    #pragma warning disable 1591


    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class ApplicationStrings
    {

        /// <summary>
        /// Created on first use by the ResourceManager getter and then reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null unless Culture is set; a null culture makes each lookup use the current thread's UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Internal, so code outside this assembly cannot create instances; every member is static
        /// anyway.
        /// </summary>
        internal ApplicationStrings()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The first call builds the manager and later calls return the stored one.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must equal the namespace plus the resource file name; if the
                    // two drift apart, string lookups throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("pelranor.Outlook.AddIn.SettingEncryptionHelper.Resources.ApplicationStrings", typeof(ApplicationStrings).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Changes the language of every later lookup through this class, but not of strings
            // already read.
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The key passed is the property's own name; GetString returns null for a key the resource
        /// lacks, so renaming a resource entry without its property gives null text rather than an
        /// error.
        /// </summary>
        public static string GroupBoxHeaderKeyGeneration
        {
            get
            {
                return ResourceManager.GetString("GroupBoxHeaderKeyGeneration", resourceCulture);
            }
        }

        public static string GroupBoxHeaderSettingEncryption
        {
            get
            {
                return ResourceManager.GetString("GroupBoxHeaderSettingEncryption", resourceCulture);
            }
        }

        public static string KeyGenerationViewKeyGenerateButton
        {
            get
            {
                return ResourceManager.GetString("KeyGenerationViewKeyGenerateButton", resourceCulture);
            }
        }

        public static string KeyGenerationViewKeyGenerationInitializerLabel
        {
            get
            {
                return ResourceManager.GetString("KeyGenerationViewKeyGenerationInitializerLabel", resourceCulture);
            }
        }

        public static string KeyGenerationViewKeyLabel
        {
            get
            {
                return ResourceManager.GetString("KeyGenerationViewKeyLabel", resourceCulture);
            }
        }

        /// <summary>
        /// App uses this as the title of its unhandled-exception dialog.
        /// </summary>
        public static string MsgBoxTitle
        {
            get
            {
                return ResourceManager.GetString("MsgBoxTitle", resourceCulture);
            }
        }

        /// <summary>
        /// The key keeps the property's spelling exactly, so the resource entry must carry that
        /// same name.
        /// </summary>
        public static string SettingEncryptionVieEncryptedValueLabel
        {
            get
            {
                return ResourceManager.GetString("SettingEncryptionVieEncryptedValueLabel", resourceCulture);
            }
        }

        public static string SettingEncryptionVieValueToEncryptLabel
        {
            get
            {
                return ResourceManager.GetString("SettingEncryptionVieValueToEncryptLabel", resourceCulture);
            }
        }

        public static string SettingEncryptionViewEncryptButton
        {
            get
            {
                return ResourceManager.GetString("SettingEncryptionViewEncryptButton", resourceCulture);
            }
        }

        public static string SettingEncryptionViewGenerateInitializationVectorButton
        {
            get
            {
                return ResourceManager.GetString("SettingEncryptionViewGenerateInitializationVectorButton", resourceCulture);
            }
        }

        public static string SettingEncryptionViewInitializationVectorLabel
        {
            get
            {
                return ResourceManager.GetString("SettingEncryptionViewInitializationVectorLabel", resourceCulture);
            }
        }

        public static string SettingEncryptionViewKeyLabel
        {
            get
            {
                return ResourceManager.GetString("SettingEncryptionViewKeyLabel", resourceCulture);
            }
        }

        /// <summary>
        /// App puts this text in front of the exception's stack trace in its error dialog.
        /// </summary>
        public static string UnhandledException
        {
            get
            {
                return ResourceManager.GetString("UnhandledException", resourceCulture);
            }
        }

        /// <summary>
        /// Each get does a fresh lookup; only the ResourceManager itself is cached.
        /// </summary>
        public static string WindowTitle
        {
            get
            {
                return ResourceManager.GetString("WindowTitle", resourceCulture);
            }
        }
    }


    #pragma warning restore 1591
}
