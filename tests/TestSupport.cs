/*
 * Test helpers shared by the settings and UI tests. ListLogger keeps logged lines in memory, and
 * DnsServer runs an external DNS server process that answers one SRV record while the object
 * lives. Modules builds on SettingsTests.CreateContainer, adding the UI and DalbeVik module
 * registrations without WPF views, and writes throw-away settings files that name archive
 * services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using Microsoft.Office.Interop.Outlook;

namespace pelranor.Tests
{
    /// <summary>Collects what is logged.</summary>
    public class ListLogger : ILogger
    {
        /// <summary>
        /// Each entry is the category, then the message, in call order; the priority is not kept.
        /// </summary>
        public List<string> Lines { get; } = new List<string>();

        public void Log(string message, Category category, Priority priority) => this.Lines.Add($"{category} {message}");
    }

    /// <summary>Runs dnsmasq on a loopback address, serving one SRV record, for the life of the object.</summary>
    public sealed class DnsServer : IDisposable
    {
        private readonly Process process;

        /// <summary>
        /// Starts the server at once with its output redirected. srvName is the record name and
        /// target the host it points to, with port 443 in the record.
        /// </summary>
        public DnsServer(string address, string srvName, string target)
        {
            this.Address = address;
            // The server listens only on the given address at port 53 and reads no resolv or hosts
            // file. It stays in the foreground, so the started process is the server itself and
            // Kill stops it.
            this.process = Process.Start(new ProcessStartInfo("dnsmasq",
                $"--keep-in-foreground --no-resolv --no-hosts --bind-interfaces --listen-address={address} --port=53 --pid-file= --user=root --srv-host={srvName},{target},443")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // Waits half a second for the server to start; there is no readiness check.
            Thread.Sleep(500);
        }

        public string Address { get; }

        public void Dispose()
        {
            // Kill then WaitForExit, so the process has exited and freed its address before
            // Dispose returns.
            this.process.Kill();
            this.process.WaitForExit();
        }
    }
}

namespace pelranor.Tests
{
    using System.IO;
    using _prironor.ApplicationExtensions.DependencyInjection;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Unity;
    using LifetimeManager = _prironor.ApplicationExtensions.DependencyInjection.LifetimeManager;
    using pelranor.Outlook.Common.Services;
    using pelranor.Outlook.Common.ViewModels;
    using pelranor.Outlook.DalbeVik.Modularity;
    using pelranor.Outlook.UI.Modularity;
    using pelranor.Outlook.UI.Services;
    using pelranor.Outlook.UI.Validations;
    using pelranor.Outlook.UI.ViewModelFactories;
    using pelranor.Outlook.UI.ViewModels;

    internal static class Modules
    {
        /// <summary>
        /// The container as the settings modules, the UI module and the DalbeVik module fill it; the UI module's
        /// views and their templates are left out (WPF), the dialog region is a plain one.
        /// </summary>
        internal static IUnityContainer Create(string settingsLocation)
        {
            // Starts from the settings container, so configuration, encryption and providers are
            // already registered; settingsLocation is passed through unchanged.
            var container = SettingsTests.CreateContainer(settingsLocation);
            container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
            // The dialog region is added under "DialogMainRegion" as a Prism SingleActiveRegion,
            // which keeps at most one view active at a time.
            container.Resolve<IRegionManager>().Regions.Add("DialogMainRegion", new SingleActiveRegion());
            var modules = container.Resolve<IDependencyContainer>();
            // TryResolve builds the object once and it is then registered as a fixed instance, so
            // every consumer shares it; the three services further down are handled the same way.
            modules.RegisterInstance(modules.TryResolve<ModuleStringsHandler>());
            // Singleton here is the adapter's LifetimeManager from the alias above, giving one
            // instance per container for each of these types.
            modules.RegisterType<IAttachmentViewModelFactory<AttachmentViewModel>, AttachmentViewModelFactory>(LifetimeManager.Singleton);
            modules.RegisterType<IMailItemViewModelFactory<MailItemViewModel, AttachmentViewModel>, MailItemViewModelFactory>(LifetimeManager.Singleton);
            modules.RegisterType<IOpenInBrowserService, OpenInBrowserService>(LifetimeManager.Singleton);
            modules.RegisterType<IGetResourceService, GetResourceService>(LifetimeManager.Singleton);
            modules.RegisterType<IShellViewModel, ShellViewModel>(LifetimeManager.Singleton);
            modules.RegisterType<IMailArchiveProcessViewModelFactory, MailArchiveProcessViewModelFactory>(LifetimeManager.Singleton);
            modules.RegisterType<IValidateSettingsLocation, ValidateSettingsLocation>(LifetimeManager.Singleton);
            modules.RegisterType<IAddKeyViewModelFactory, AddKeyViewModelFactory>(LifetimeManager.Singleton);
            modules.RegisterInstance(modules.TryResolve<ExportEmailDialogService>());
            modules.RegisterInstance(modules.TryResolve<EmailPropertyService>());
            modules.RegisterInstance(modules.TryResolve<SetupDialogService>());
            // The DalbeVik module is initialized after all other registrations, with null for its
            // second argument.
            new DalbeVikModule(modules, null).Initialize();
            return container;
        }

        /// <summary>A settings file naming one archive service, or a second one after it; deleted by the caller.</summary>
        internal static string SettingsFile(string serviceUri, string secondServiceUri = null)
        {
            // The full path makes the returned location name the file independently of the working
            // directory.
            var file = Path.GetFullPath("settings-" + Guid.NewGuid().ToString("N") + ".json");
            // With no second URI this adds nothing. Otherwise it appends, after a leading comma, a
            // URI entry and a Key entry for a service named Second.
            var second = secondServiceUri == null ? string.Empty : $@", {{ ""Key"": ""PelranorServiceV2.Second.URI"", ""Value"": ""{secondServiceUri}"" }}, {{ ""Key"": ""PelranorServiceV2.Second.Key"", ""Value"": ""second-key"" }}";
            File.WriteAllText(file, $@"[ {{ ""Key"": ""PelranorServiceV2.Main.URI"", ""Value"": ""{serviceUri}"" }}, {{ ""Key"": ""PelranorServiceV2.Main.Key"", ""Value"": ""fixed-key"" }}{second} ]");
            return file;
        }
    }
}
