/*
 * Judges a settings location valid exactly when the settings provider factory reports that it can
 * initialize a provider from that location. No other check is made here.
 */
namespace pelranor.Outlook.UI.Validations
{
  using pelranor.Outlook.Common.Settings;

  public class ValidateSettingsLocation : IValidateSettingsLocation
  {
    private ISettingsProviderFactory settingsProviderFactory;

    public ValidateSettingsLocation(ISettingsProviderFactory settingsProviderFactory)
    {
      this.settingsProviderFactory = settingsProviderFactory;
    }

    public bool IsSettingsLocationValid(string settingsLocation)
    {
      return this.settingsProviderFactory.CanInitializeProvider(settingsLocation);
    }
  }
}
