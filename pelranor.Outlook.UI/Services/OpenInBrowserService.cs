namespace pelranor.Outlook.UI.Services
{
  using System.Diagnostics;
  using System.Runtime.InteropServices;

  public class OpenInBrowserService : IOpenInBrowserService
  {
    public void ShowUrl(string url)
    {
      // Null, empty or whitespace URLs are ignored without starting a process.
      if (string.IsNullOrWhiteSpace(url))
      {
        return;
      }

      var openedProcess = Process.Start(url);

      // Process.Start can return null when no new process is started, for example when an existing
      // browser handles the URL.
      if (openedProcess != null)
      {
        // Be sure the browser window is shown on top of all windows
        SetForegroundWindow(openedProcess.MainWindowHandle);
        openedProcess.Dispose();
      }
    }

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(System.IntPtr hWnd);
  }
}
