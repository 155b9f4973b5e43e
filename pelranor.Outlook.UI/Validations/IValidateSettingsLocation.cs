/*
 * Declares a check on whether a settings location string is valid.
 */
namespace pelranor.Outlook.UI.Validations
{
    public interface IValidateSettingsLocation
    {
        bool IsSettingsLocationValid(string settingsLocation);
    }
}
