/*
 * Starts the application. After WPF's own startup it hooks a process-wide handler for unhandled
 * exceptions and then runs a Bootstrapper. Any exception that escapes the bootstrapper or reaches
 * that handler goes to HandleException, which shows its stack trace in a message box and ends the
 * process with exit code 1.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper
{
    using System;
    using System.Windows;
    using _prironor.ApplicationExtensions.Logging;
    using pelranor.Outlook.AddIn.SettingEncryptionHelper.Bootstrapping;
    using pelranor.Outlook.AddIn.SettingEncryptionHelper.Resources;
    using pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels;
    using viewmodels = pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels;
    using views = pelranor.Outlook.AddIn.SettingEncryptionHelper.Views;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Subscribed before the bootstrapper runs, so exceptions left unhandled on any thread
            // after this point also reach HandleException.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

            try
            {
                Bootstrapper bootstrapper = new Bootstrapper();
                bootstrapper.Run();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException(e.ExceptionObject as Exception);
        }

        private void HandleException(Exception ex)
        {
            // ExceptionObject need not be an Exception; in that case, and for null, nothing is
            // shown and the process is not ended here.
            if (ex == null)
                return;

            MessageBox.Show(ApplicationStrings.UnhandledException + ex.StackTrace, ApplicationStrings.MsgBoxTitle);
            Environment.Exit(1);
        }
    }
}
