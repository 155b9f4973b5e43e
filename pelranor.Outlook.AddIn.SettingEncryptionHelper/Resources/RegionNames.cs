/*
 * Holds the one shared name, MainRegion, for the main display region.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.Resources
{
    public class RegionNames
    {
        public const string MainRegion = "MainRegion";
    }
}
