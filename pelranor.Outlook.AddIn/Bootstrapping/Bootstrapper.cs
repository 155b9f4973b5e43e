/*
 * Sets up a Prism bootstrapper on Unity for an Outlook add-in: modules come from configuration,
 * Prism logging goes to Enterprise Library, and no WPF shell window is created. InitializeModules
 * registers logging, configuration, settings and encryption services before the base class
 * initializes the modules, so modules can resolve them. InitOutlookShells receives the Outlook
 * application, registers a popup dialog region on the active window, and builds the options-page
 * host with its shell and regions. It then publishes the setup dialog event unless a stored
 * setting disables the add-in.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Behaviors;
using _prironor.OutlookIntegration.Helpers;
using _prironor.OutlookIntegration.Region;
using _prironor.OutlookIntegration.Views;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.UnityExtensions;
using Microsoft.Practices.Unity;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace pelranor.Outlook.AddIn.Bootstrapping
{
    using _prironor.ApplicationExtensions.Config;
    using pelranor.Outlook.UI.Validations;
    using pelranor.Outlook.AddIn.Config;
    using pelranor.Outlook.Common;
    using pelranor.Outlook.Common.Config;
    using pelranor.Outlook.Common.Events;
    using pelranor.Outlook.Common.Settings;
    using pelranor.Outlook.Common.Entities;
    using pelranor.Outlook.AddIn.Services;

    public class Bootstrapper : UnityBootstrapper
    {
        public Bootstrapper()
        {
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            return new ConfigurationModuleCatalog();
        }

        protected override ILoggerFacade CreateLogger()
        {
            return new EnterpriseLibraryLoggerAdapter();
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
        }

        protected override void InitializeModules()
        {
            // ILogger must be registered first, because GetCurrentSettings on the next line
            // resolves ILogger from this container; LoggerFacadeAdapter wraps the ILoggerFacade
            // built by CreateLogger.
            this.Container.RegisterInstance<ILogger>(this.Container.Resolve<LoggerFacadeAdapter>());
            this.Container.RegisterType<IDependencyContainer, DependencyContainerAdapter>();
            this.Container.RegisterInstance<IPelranorOutlookConfig>(PelranorOutlookConfig.GetCurrentSettings(this.Container));
            this.Container.RegisterType<ISettingsFilter, SettingsFilter>();
            // CurrentUserContext is resolved once here and kept as a single shared instance.
            this.Container.RegisterInstance<ICurrentUserContext>(this.Container.Resolve<CurrentUserContext>());
            // ContainerControlledLifetimeManager makes SettingsService one instance per container;
            // the other type registrations here create a new object on each resolve.
            this.Container.RegisterType<ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IValidateSettingsLocation, ValidateSettingsLocation>();
            this.Container.RegisterType<IKeyProtection, KeyProtection>();
            this.Container.RegisterType<ISymmetricEncryption, RijndaelManagedEncryption>();
            this.Container.RegisterType<ISettingEncryption, SettingEncryption>();
            this.Container.RegisterType<IEncryptionKeyElement, EncryptionKeyElement>();
            // Runs after all registrations so that modules loaded from the catalog can resolve
            // these services while they initialize.
            base.InitializeModules();
        }

        protected override DependencyObject CreateShell()
        {
            // Returning null means Prism creates and shows no shell window; the UI is hosted
            // through InitOutlookShells instead.
            return null;
        }

        internal void InitOutlookShells(Microsoft.Office.Interop.Outlook.Application outlookApp)
        {
            var activeWindow = outlookApp.ActiveWindow();
            // The dialog region is tied to the Win32 handle of the currently active Outlook
            // window, so dialogs shown in it open as popups over that window.
            RegionDialogBehavior.RegisterNewPopupRegion(new OfficeWin32Window(activeWindow).Handle, RegionNames.DialogMainRegion);

            // Invoke runs the block synchronously on the current thread's dispatcher, so the host
            // is wired up and registered before SetupFirstTimeUsage runs.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                var host = this.Container.Resolve<OptionPageHost>();
                var shell = this.Container.Resolve<OptionPageShell>();

                host.WpfElementHost.Child = shell;

                var regionManager = this.Container.Resolve<IRegionManager>();
                // Attaching the region manager to the shell and then calling UpdateRegions creates
                // the regions declared in the shell's visual tree.
                RegionManager.SetRegionManager(shell, regionManager);

                RegionManager.UpdateRegions();

                // Later resolves of OptionPageHost return this configured host instead of building
                // a new one.
                this.Container.RegisterInstance<OptionPageHost>(host);
            }
            );

            SetupFirstTimeUsage();
        }

        /// <summary>
        /// isAddInEnabled starts as true and is only read from storage when setup is done and the
        /// settings provider can be initialized. A stored "IsAddInEnabled" value of "allow" keeps
        /// it true; any other value, for example "deny", sets it to false and suppresses the setup
        /// event. A missing setting, or an exception while reading it, leaves it true.
        /// </summary>
        private void SetupFirstTimeUsage()
        {
            var configuration = this.Container.Resolve<IPelranorOutlookConfig>();
            var settingsProviderFactory = this.Container.Resolve<ISettingsProviderFactory>();
            bool canInitializeProvider = settingsProviderFactory.CanInitializeProvider(settingsProviderFactory.EvaluateSettingsLocation());
            bool isAddInEnabled = true;
            if (configuration.IsSetupDone && canInitializeProvider)
            {
                try
                {
                    var setting = this.Container.Resolve<ISettingsService>().GetSetting("IsAddInEnabled");
                    if (setting != null)
                    {
                        isAddInEnabled = setting.Value.Equals("allow");
                    }
                }
                catch
                {
                }
            }

            if (isAddInEnabled)
            {
                // The event is published with a null payload; subscribers react to the event
                // itself.
                this.Container.Resolve<IEventAggregator>().GetEvent<SetupDialogEvent>().Publish(null);
            }
        }
    }
}
