/*
 * Declares one operation that shows a given URL in a browser.
 */
namespace pelranor.Outlook.UI.Services
{
    public interface IOpenInBrowserService
    {
        void ShowUrl(string url);
    }
}
