/*
 * Drives the add-in's bootstrapping, ribbon, setup dialog, Options page, popup dialog region and
 * proxy credentials against the in-memory Outlook classes and the UnityContainer defined
 * alongside. Most tests get a container, the shared IPelranorOutlookConfig and a temporary
 * settings file from WithSettingsFile, which resets the per-user config afterwards so the next
 * test starts from the DNS lookup. Tests that look up the settings location by DNS wrap their
 * steps in a DnsServer on 127.0.0.2. Tests that read ConfigurationManager after generated Settings
 * classes may have been touched run through InFreshAppDomain.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using _prironor.ApplicationExtensions.Config;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.Behaviors;
using _prironor.OutlookIntegration.Events;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using Outlook.InMemory;
using pelranor.Outlook.AddIn;
using pelranor.Outlook.AddIn.Bootstrapping;
using pelranor.Outlook.AddIn.Config;
using pelranor.Outlook.AddIn.Network;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.Common.Events;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.Settings;
using pelranor.Outlook.DalbeVik;
using pelranor.Outlook.UI.ViewModels;
using Xunit;

namespace pelranor.Tests
{
    /// <summary>
    /// xUnit runs all tests in one named collection one after another, including tests of other
    /// classes in the "config" collection, so tests that write the shared per-user config cannot
    /// interleave.
    /// </summary>
    [Collection("config")]
    public class AddInTests
    {
        /// <summary>Runs the test with a settings file, then puts the shared config back to DNS and no admin mode.</summary>
        private static void WithSettingsFile(Action<IUnityContainer, IPelranorOutlookConfig, string> test)
        {
            // The settings file's import URI is the one that
            // TheBootstrapperFillsTheContainerFromTheConfiguration registers in its child
            // container; the file is deleted in the finally block even when the test fails.
            var file = Modules.SettingsFile("http://127.0.0.1:1/import");
            var container = Modules.Create(null);
            var config = container.Resolve<IPelranorOutlookConfig>();
            try
            {
                test(container, config, file);
            }
            finally
            {
                File.Delete(file);
                config.SettingsLocation = string.Empty;
                config.IsAdminMode = false;
                // Save is needed because assertions read the stored file through
                // SavedSettingsLocation, not the in-memory config; without it the next test would
                // see this test's location.
                config.Save();
            }
        }

        /// <summary>The location as the per-user config file now holds it.</summary>
        private static string SavedSettingsLocation() =>
            CustomSettingsBase.GetCurrentSettings<PelranorOutlookConfig>("PelranorOutlookConfig").SettingsLocation;

        /// <summary>
        /// Runs the test in a new AppDomain on the test config: under Mono, once a generated Settings class
        /// (the SOAP proxy's URL) has been read, ConfigurationManager gives no sections in that AppDomain.
        /// </summary>
        private static void InFreshAppDomain(CrossAppDomainDelegate test)
        {
            // Passing this domain's SetupInformation gives the new domain the same base directory
            // and configuration file, so the test config and the logs folder resolve as they do
            // here.
            var domain = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(test);
            }
            finally
            {
                // Unloading in finally discards the domain, and whatever configuration state it
                // built, even when the callback throws.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void TheBootstrapperFillsTheContainerFromTheConfiguration() => InFreshAppDomain(() =>
        {
            WithSettingsFile((_, config, file) =>
            {
                // Run builds its own container, so the container that WithSettingsFile hands in is
                // ignored; only its config object is used for the reset afterwards.
                var bootstrapper = new Bootstrapper();
                bootstrapper.Run();
                var container = bootstrapper.Container;
                // The location is set on the bootstrapper's config, so the settings service below
                // reads the temporary file and returns its single service entry with the key
                // "fixed-key".
                container.Resolve<IPelranorOutlookConfig>().SettingsLocation = file;

                Assert.Equal("fixed-key", container.Resolve<ISettingsService>().GetPelranorServiceV2Settings().Single().Key);
                Assert.True(container.Resolve<ISettingsProviderFactory>().CanInitializeProvider(file));
                var child = container.CreateChildContainer();
                // The setting is registered in a child only, leaving the bootstrapper's container
                // unchanged; UnityContainer.ResolveCore builds a parent's registration with the
                // resolving container's registrations, so the child's setting is available while
                // IEmailArchiveService is built.
                child.RegisterInstance(new PelranorServiceSetting { URI = "http://127.0.0.1:1/import" });
                Assert.IsType<EmailArchiveService>(child.Resolve<IEmailArchiveService>());

                // A fresh GUID proves the line was written by this run and not by an earlier run
                // that wrote to the same log file.
                var marker = Guid.NewGuid().ToString();
                container.Resolve<ILogger>().Log(marker, Category.Info, Priority.Low);
                Assert.Contains(marker, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "tests.log")));
                Assert.Equal("logs/tests.log", container.Resolve<IPelranorOutlookConfig>().LogFile);
            });
        });

        [Fact]
        public void TheCustomUiOutlookIsHandedNamesOutlookRibbonsCallbacks()
        {
            // The ribbon is built with null, which is enough for GetCustomUI to return the XML.
            var customUi = XDocument.Parse(new OutlookRibbon(null).GetCustomUI("Microsoft.Outlook.Explorer"));

            // Every get* or on* attribute in the XML names a callback; Distinct counts a callback
            // that several controls share only once.
            var callbacks = customUi.Descendants().Attributes()
                .Where(a => a.Name.LocalName.StartsWith("get") || a.Name.LocalName.StartsWith("on"))
                .Select(a => a.Value).Distinct().ToList();
            // GetMethod without binding flags finds only public methods, so each callback must be
            // public on OutlookRibbon or Outlook could not call it.
            Assert.All(callbacks, name => Assert.NotNull(typeof(OutlookRibbon).GetMethod(name)));
            // Pins the number of distinct callbacks, so adding or removing one in the XML requires
            // updating this count.
            Assert.Equal(18, callbacks.Count);
        }

        [Fact]
        public void ASelectionChangeInTheExplorerInvalidatesTheLoadedRibbon()
        {
            var ribbon = new OutlookRibbon(null);
            var ribbonUI = new OutlookRibbonUI();
            ribbon.Ribbon_Load(ribbonUI);
            var explorer = new OutlookExplorer();
            // As ThisAddIn's start hooks the active explorer.
            explorer.SelectionChange += () => ribbon.RefreshRibbon();

            // One Select raises SelectionChange once, and the count of 1 shows that RefreshRibbon
            // invalidates the loaded ribbon exactly once per change.
            explorer.Select(new OutlookMailItem());

            Assert.Equal(1, ribbonUI.Invalidations);
        }

        [Fact]
        public void TheSetupDialogShowsOnceWhenNoLocationCanBeReadAndSaveStoresTheChoice()
        {
            // The using statement has no braces, so the DNS server stays up for the whole
            // WithSettingsFile call.
            using (new DnsServer("127.0.0.2", "_pelranor._tcp.nowhere.test", "nowhere.test"))
            WithSettingsFile((container, config, file) =>
            {
                config.IsSetupDone = false;
                var setup = container.Resolve<SetupDialogViewModel>();
                // DNS is selected and no location was found, so the text box stays disabled and
                // IsDNSSelected carries the validation message.
                Assert.False(setup.IsSettingsTextBoxEnabled);
                Assert.Equal("No valid settings location was found by DNS.", setup[nameof(setup.IsDNSSelected)]);
                // The first call answers true and the second false, so the dialog is offered only
                // once; by then the form region entry for archived mails is present under the
                // current user's registry key.
                Assert.True(setup.ShouldShowSetupDialog());
                Assert.False(setup.ShouldShowSetupDialog());
                Assert.Equal("=pelranor", Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Outlook\FormRegions\IPM.Note.pelranor.Archived").GetValue("pelranor.Outlook.AddIn.pelranorEmailArchivedFormRegion"));

                config.IsSetupDone = false;
                config.SettingsLocation = file;
                // A location that can be read suppresses the dialog even though setup is not
                // marked done.
                Assert.False(setup.ShouldShowSetupDialog());

                object closed = null;
                // The close event's payload is captured to check that saving closes this very view
                // model.
                container.Resolve<IEventAggregator>().GetEvent<SetupDialogCloseEvent>().Subscribe(o => closed = o);
                config.SettingsLocation = string.Empty;
                setup.IsDNSSelected = false;
                setup.TextSettingLocation = "missing.json";
                // A location whose file does not exist keeps Save disabled; the existing temporary
                // file enables it.
                Assert.False(setup.SaveCommand.CanExecute());
                setup.TextSettingLocation = file;
                Assert.True(setup.SaveCommand.CanExecute());
                setup.SaveCommand.Execute();
                Assert.Equal(file, SavedSettingsLocation());
                Assert.Same(setup, closed);

                setup.IsDNSSelected = true;
                setup.SaveCommand.Execute();
                // Saving with DNS selected stores an empty location; a missing value (null) counts
                // as empty here.
                Assert.Equal(string.Empty, SavedSettingsLocation() ?? string.Empty);
                Assert.True(config.IsSetupDone);
            });
        }

        [Fact]
        public void APopupRegionIsNotFilledWithTheDialogsRegisteredForItsName()
        {
            var container = Modules.Create(null);
            var regionManager = new RegionManager();
            container.RegisterInstance<IRegionManager>(regionManager);
            ServiceLocator.SetLocatorProvider(() => container.Resolve<IServiceLocator>());
            regionManager.RegisterViewWithRegion("DialogMainRegion", () => container.Resolve<ArchiveEmailsDialogViewModel>());

            RegionDialogBehavior.RegisterNewPopupRegion(IntPtr.Zero, "DialogMainRegion");

            Assert.Empty(regionManager.Regions["DialogMainRegion"].Views);
        }

        [Fact]
        public void TheFirstTimeSetupDialogOpensInTheDialogRegionAndLeavesItWhenSaved()
        {
            using (new DnsServer("127.0.0.2", "_pelranor._tcp.nowhere.test", "nowhere.test"))
            WithSettingsFile((container, config, file) =>
            {
                config.IsSetupDone = false;
                var region = container.Resolve<IRegionManager>().Regions["DialogMainRegion"];
                // Publishing SetupDialogEvent with no payload opens the setup view model as the
                // dialog region's single active view.
                container.Resolve<IEventAggregator>().GetEvent<SetupDialogEvent>().Publish(null);
                var setup = Assert.IsType<SetupDialogViewModel>(region.ActiveViews.Single());

                setup.IsDNSSelected = false;
                setup.TextSettingLocation = file;
                setup.SaveCommand.Execute();

                Assert.Equal(file, SavedSettingsLocation());
                // Saving removes the view from the region, not just deactivating it.
                Assert.Empty(region.Views);
            });
        }

        [Fact]
        public void TheOptionsPageAppliesLocationAndAdminModeAndAddsAndDeletesKeys()
        {
            WithSettingsFile((container, config, file) =>
            {
                var events = container.Resolve<IEventAggregator>();
                var dirty = new List<bool>();
                // Every dirty flag that the page publishes is recorded, so Last gives the current
                // state of the Options dialog.
                events.GetEvent<OutlookOptionsSetDirtyEvent>().Subscribe(dirty.Add);
                PelranorSettingsViewModel page, other;
                // The record is built from the machine's DNS domain name and carries the settings
                // file's name, which both pages must look up while they are constructed inside
                // this block.
                using (new DnsServer("127.0.0.2", "_pelranor._tcp." + IPGlobalProperties.GetIPGlobalProperties().DomainName, Path.GetFileName(file)))
                {
                    page = container.Resolve<PelranorSettingsViewModel>();
                    other = container.Resolve<PelranorSettingsViewModel>();
                }
                Assert.False(page.IsSettingsTextBoxEnabled);
                Assert.Equal(Path.GetFileName(file), page.DnsRetrievedSettingsLocation);
                var refreshed = new HashSet<string>();
                // The second page records property changes, to show that applying on one page
                // refreshes the others.
                other.PropertyChanged += (sender, e) => refreshed.Add(e.PropertyName);

                page.IsDNSSelected = false;
                page.TextSettingLocation = file;
                page.IsAdminMode = true;
                // Editing the page marks the Options dialog dirty; the apply event below must
                // store the location and admin mode and clear the flag.
                Assert.True(dirty.Last());
                events.GetEvent<OutlookOptionsApplyEvent>().Publish(null);
                Assert.Equal(file, SavedSettingsLocation());
                Assert.True(config.IsAdminMode);
                Assert.False(dirty.Last());
                // Assert.Superset requires refreshed to contain all four names; further names are
                // allowed.
                Assert.Superset(new HashSet<string> { "IsDNSSelected", "TextSettingLocation", "IsAdminMode", "IsSettingsTextBoxEnabled" }, refreshed);

                // A random name keeps this key from colliding with keys that other runs left in
                // the key protection store.
                var keyName = "key-" + Guid.NewGuid().ToString("N");
                page.AddNewKeyDialog.Execute(null);
                var addKey = page.AddKeyViewModel;
                Assert.True(page.ShowAddNewKey);
                addKey.Name = " ";
                addKey.Value = "";
                // A name of only whitespace and an empty value each give their own message, and
                // together they keep Save disabled.
                Assert.Equal("Enter a key name.", addKey[nameof(addKey.Name)]);
                Assert.Equal("Enter a key value.", addKey[nameof(addKey.Value)]);
                Assert.False(addKey.SaveKeyAndCloseDialog.CanExecute());
                addKey.Name = keyName;
                addKey.Value = Convert.ToBase64String(new byte[32]);
                // Saving must close the dialog, drop its view model and add the key to the
                // config's EncryptionKeys.
                addKey.SaveKeyAndCloseDialog.Execute();
                try
                {
                    Assert.False(page.ShowAddNewKey);
                    Assert.Null(page.AddKeyViewModel);
                    Assert.Contains(config.EncryptionKeys, k => k.Name == keyName);

                    page.AddNewKeyDialog.Execute(null);
                    page.AddKeyViewModel.Value = "x";
                    page.AddKeyViewModel.Name = keyName;
                    // Entering the name of the key just saved again gives the duplicate-name
                    // message and keeps Save disabled.
                    Assert.Equal("A key with this name exists.", page.AddKeyViewModel[nameof(AddKeyViewModel.Name)]);
                    Assert.False(page.AddKeyViewModel.SaveKeyAndCloseDialog.CanExecute());

                    // The command takes the key entry itself as its parameter and removes it from
                    // both the page's list and the config.
                    page.DeleteKeyCommand.Execute(page.EncryptionKeys.Single(k => k.Name == keyName));
                    Assert.DoesNotContain(page.EncryptionKeys, k => k.Name == keyName);
                    Assert.DoesNotContain(config.EncryptionKeys, k => k.Name == keyName);
                }
                finally
                {
                    // Runs even when an assertion fails, so the key never stays in the protection
                    // store.
                    container.Resolve<IKeyProtection>().DeleteKey(keyName);
                }
            });
        }

        [Fact]
        public void WebRequestsGoThroughTheCredentialsProxyWithTheConfiguredCredentials() => InFreshAppDomain(() =>
        {
            // The port comes from the proxyaddress app setting of the test config, which is why
            // the test runs in a fresh domain.
            var listener = new TcpListener(IPAddress.Loopback, new Uri(ConfigurationManager.AppSettings["proxyaddress"]).Port);
            listener.Start();
            var requests = new List<string>();
            // A one-request-per-connection HTTP proxy: it reads header lines up to the blank line
            // and records the request line, prefixed with "authorized " when the Basic credentials
            // match. It answers 200 with a JSON settings body, or 407 with a Basic challenge.
            // Stopping the listener makes AcceptTcpClient throw, which ends the loop silently; as
            // a background thread it never keeps the process alive.
            var proxy = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (var client = listener.AcceptTcpClient())
                        using (var stream = client.GetStream())
                        {
                            var reader = new StreamReader(stream, Encoding.ASCII);
                            var head = new List<string>();
                            for (var line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                            {
                                head.Add(line);
                            }

                            // Basic credentials are the base64 of "user:password"; they must equal
                            // the credentials the test config gives CustomCredentialsProxy.
                            var authorized = head.Contains("Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("proxyuser:proxy-secret")));
                            lock (requests)
                            {
                                requests.Add((authorized ? "authorized " : string.Empty) + head[0]);
                            }

                            var body = authorized ? @"[ { ""Key"": ""Greeting"", ""Value"": ""through the proxy"" } ]" : string.Empty;
                            // Content-Length uses body.Length in characters, which equals the byte
                            // count because the body is ASCII.
                            var answer = authorized
                                ? $"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}"
                                : "HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"proxy\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                            var bytes = Encoding.ASCII.GetBytes(answer);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true };
            proxy.Start();
            // DefaultWebProxy is global to the domain, so the previous proxy is restored in
            // finally.
            var previous = WebRequest.DefaultWebProxy;
            // What <defaultProxy><module type="...CustomCredentialsProxy, pelranor.Outlook.AddIn" /></defaultProxy> does.
            WebRequest.DefaultWebProxy = new CustomCredentialsProxy();
            try
            {
                // The settings host never needs to resolve: through the proxy the client sends the
                // absolute URL in the request line instead of connecting to that host.
                var settings = SettingsTests.CreateContainer("http://settings.example.test/pelranor.json").Resolve<ISettingsService>();

                Assert.Equal("through the proxy", settings.GetSetting("Greeting").Value);
                Assert.Contains("authorized GET http://settings.example.test/pelranor.json HTTP/1.1", requests);
                // An unauthorized request is allowed only as a GET to the settings host, such as a
                // first try that is answered with 407 before the retry with credentials; a request
                // to anything else fails the test.
                Assert.DoesNotContain(requests, r => !r.StartsWith("authorized") && !r.StartsWith("GET http://settings.example.test/"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = previous;
                listener.Stop();
            }
        });
    }
}
