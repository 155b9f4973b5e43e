/*
 * Tests how the add-in's settings are read through a Unity container set up as the add-in sets it
 * up. The settings come from a local JSON file, from an HTTP server on a loopback port, or from a
 * DNS SRV lookup when no location is configured; other tests cover provider checks and the report
 * of a key that cannot be unprotected. CreateContainer builds the container, and the UI tests
 * reuse it. SettingsJson must run after CreateContainer because it saves a protected key through
 * that container before the settings are read. The AssertSettingsRead overload that takes a key
 * name deletes that key afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using _prironor.ApplicationExtensions.DependencyInjection;
using _prironor.ApplicationExtensions.Events;
using _prironor.ApplicationExtensions.Logging;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.UnityExtensions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using pelranor.Outlook.AddIn.Bootstrapping;
using pelranor.Outlook.AddIn.Config;
using pelranor.Outlook.AddIn.Services;
using pelranor.Outlook.Common.Config;
using pelranor.Outlook.Common.Settings;
using pelranor.Outlook.Settings.FileProvider.Modularity;
using pelranor.Outlook.Settings.ProviderFactory.Modularity;
using Xunit;

namespace pelranor.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another, never in parallel;
    /// UITests is in the same "config" collection.
    /// </summary>
    [Collection("config")]
    public class SettingsTests
    {
        /// <summary>The container as the add-in's bootstrapper and the two settings modules fill it.</summary>
        internal static IUnityContainer CreateContainer(string settingsLocation)
        {
            var container = new UnityContainer();
            // Registering the container as its own IUnityContainer lets the adapters resolved
            // below, which take a container, receive this same instance.
            container.RegisterInstance<IUnityContainer>(container);
            // ContainerControlledLifetimeManager makes one shared instance per container, so every
            // publisher and subscriber meets on the same event aggregator.
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            container.RegisterType<IServiceLocator, UnityServiceLocatorAdapter>(new ContainerControlledLifetimeManager());
            container.RegisterInstance<ILogger>(new ListLogger());
            container.RegisterType<IDependencyContainer, DependencyContainerAdapter>();
            // The configuration is read, its SettingsLocation is replaced by the argument, and it
            // is registered as an instance so every consumer resolves this edited object. A null
            // argument leaves no location configured, which the DNS and provider tests rely on.
            var config = PelranorOutlookConfig.GetCurrentSettings(container);
            config.SettingsLocation = settingsLocation;
            container.RegisterInstance<IPelranorOutlookConfig>(config);
            container.RegisterType<ISettingsFilter, SettingsFilter>();
            // Resolved once here and registered as an instance, so every consumer of
            // ICurrentUserContext shares this one object.
            container.RegisterInstance<ICurrentUserContext>(container.Resolve<CurrentUserContext>());
            container.RegisterType<ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IKeyProtection, KeyProtection>();
            container.RegisterType<ISymmetricEncryption, RijndaelManagedEncryption>();
            container.RegisterType<ISettingEncryption, SettingEncryption>();
            // Both modules get the IDependencyContainer adapter over this container and are
            // initialized after all the registrations above, so what they register is resolvable
            // from the returned container.
            new FileSettingsProviderModule(container.Resolve<IDependencyContainer>()).Initialize();
            new SettingsProviderFactoryModule(container.Resolve<IDependencyContainer>()).Initialize();
            return container;
        }

        /// <summary>A settings list with user, group and default entries and an encrypted service key.</summary>
        private static string SettingsJson(IUnityContainer container, string keyName)
        {
            // The key is the 32 bytes 1 to 32, Base64-encoded. It is protected and saved under
            // keyName before the JSON is read, because the encrypted entry names it by KeyName.
            var key = Convert.ToBase64String(Enumerable.Range(1, 32).Select(i => (byte)i).ToArray());
            container.Resolve<IKeyProtection>().ProtectAndSaveKey(keyName, key, true);
            // "s3cret" is encrypted with the raw key and a fresh IV. The cipher text and the IV
            // both go into the JSON as Base64, so the reader needs the saved key and this IV to
            // get "s3cret" back.
            var encryption = new RijndaelManagedEncryption();
            var iv = encryption.GenerateIV();
            var cipher = Convert.ToBase64String(encryption.EncryptSettingValue(Convert.FromBase64String(key), "s3cret", iv));
            // Greeting has an entry scoped to the current user name, an unscoped entry and one for
            // a group expected not to match. OnlyForOthers has only an entry scoped to another
            // user.
            return $@"[
  {{ ""Key"": ""Greeting"", ""Value"": ""for me"", ""Scope"": ""User"", ""ScopeIdentifier"": [ ""{Environment.UserName}"" ] }},
  {{ ""Key"": ""Greeting"", ""Value"": ""for everyone"" }},
  {{ ""Key"": ""Greeting"", ""Value"": ""for another group"", ""Scope"": ""Group"", ""ScopeIdentifier"": [ ""no-such-group"" ] }},
  {{ ""Key"": ""OnlyForOthers"", ""Value"": ""x"", ""Scope"": ""User"", ""ScopeIdentifier"": [ ""someone-else"" ] }},
  {{ ""Key"": ""PelranorServiceV2.Main.URI"", ""Value"": ""http://archive.example.test/import?customer=42"" }},
  {{ ""Key"": ""PelranorServiceV2.Main.Key"", ""Value"": ""{cipher}"", ""Encrypted"": ""SYMETRIC"",
     ""EncryptionParameters"": {{ ""KeyName"": ""{keyName}"", ""IV"": ""{Convert.ToBase64String(iv)}"" }} }}
]";
        }

        private static void AssertSettingsRead(IUnityContainer container, string keyName)
        {
            // The key is deleted in finally, so a failed assertion still leaves no saved key under
            // the generated name.
            try
            {
                AssertSettingsRead(container);
            }
            finally
            {
                container.Resolve<IKeyProtection>().DeleteKey(keyName);
            }
        }

        private static void AssertSettingsRead(IUnityContainer container)
        {
            var settings = container.Resolve<ISettingsService>();
            // Of the three Greeting entries, the one scoped to the current user is expected to win
            // over the unscoped and group-scoped ones.
            Assert.Equal("for me", settings.GetSetting("Greeting").Value);
            // A key whose only entry is scoped to someone else is expected to give null.
            Assert.Null(settings.GetSetting("OnlyForOthers"));
            // The Main.URI and Main.Key entries are expected to come back as one service named
            // Main, with its key decrypted to "s3cret".
            var service = settings.GetPelranorServiceV2Settings().Single();
            Assert.Equal("Main", service.Name);
            Assert.Equal("http://archive.example.test/import?customer=42", service.URI);
            Assert.Equal("s3cret", service.Key);
        }

        [Fact]
        public void ALocalSettingsFileIsReadByScopeAndDecrypted()
        {
            // A GUID in the name keeps runs from sharing a file; the path is relative, so the file
            // lands in the working directory.
            var file = "settings-" + Guid.NewGuid().ToString("N") + ".json";
            // The container is built before the file is written because SettingsJson saves the key
            // through it.
            var container = CreateContainer(file);
            var keyName = "key-" + Guid.NewGuid().ToString("N");
            File.WriteAllText(file, SettingsJson(container, keyName));
            try
            {
                AssertSettingsRead(container, keyName);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheSettingsListIsReadFromAWebServer()
        {
            // HttpListener then binds the port that FreePort found free on the loopback address.
            var port = FreePort();
            var container = CreateContainer($"http://127.0.0.1:{port}/pelranor/settings.json");
            var keyName = "key-" + Guid.NewGuid().ToString("N");
            var body = Encoding.UTF8.GetBytes(SettingsJson(container, keyName));
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                // The continuation answers only the first request: it writes the JSON body and
                // closes the response. The provider's fetch happens inside AssertSettingsRead
                // below.
                var serving = listener.GetContextAsync().ContinueWith(t =>
                {
                    t.Result.Response.OutputStream.Write(body, 0, body.Length);
                    t.Result.Response.Close();
                });

                AssertSettingsRead(container, keyName);
                // Waits up to five seconds for the continuation to finish before the listener is
                // disposed; the result of the wait is not checked.
                serving.Wait(5000);
            }
        }

        [Fact]
        public void WithoutAConfiguredLocationTheDnsSrvRecordNamesIt()
        {
            // With a null location, EvaluateSettingsLocation is expected to return the target of
            // the SRV record _pelranor._tcp under the machine's domain, which DnsServer serves
            // here.
            var container = CreateContainer(null);
            var domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            using (new DnsServer("127.0.0.2", $"_pelranor._tcp.{domain}", "settings.example.test"))
            {
                Assert.Equal("settings.example.test", container.Resolve<ISettingsProviderFactory>().EvaluateSettingsLocation());
            }
        }

        [Fact]
        public void ALocationThatNoProviderCanReadCannotInitializeAProvider()
        {
            var factory = CreateContainer(null).Resolve<ISettingsProviderFactory>();

            // The factory is expected to refuse both a file path that does not exist and a null
            // location.
            Assert.False(factory.CanInitializeProvider("missing-" + Guid.NewGuid().ToString("N") + ".json"));
            Assert.False(factory.CanInitializeProvider(null));
        }

        [Fact]
        public void AKeyThatCannotBeUnprotectedIsReportedToTheUser()
        {
            var container = CreateContainer(null);
            string shown = null;
            // The handler keeps the last message published through ShowMessageEvent.
            container.Resolve<IEventAggregator>().GetEvent<ShowMessageEvent>().Subscribe(m => shown = m);
            var config = container.Resolve<IPelranorOutlookConfig>();
            var keyName = "broken-" + Guid.NewGuid().ToString("N");
            // The entry goes straight into the configuration's key list rather than through
            // ProtectAndSaveKey.
            config.EncryptionKeys.Add(new EncryptionKeyElement { Name = keyName, Value = Convert.ToBase64String(new byte[40]), CanBeDeleted = true });

            try
            {
                // Unprotecting this entry is expected to throw and also to publish
                // "#EncryptionKeyNotValid" for the user.
                Assert.ThrowsAny<Exception>(() => container.Resolve<IKeyProtection>().GetUnProtectKey(keyName));
                Assert.Equal("#EncryptionKeyNotValid", shown);
            }
            finally
            {
                container.Resolve<IKeyProtection>().DeleteKey(keyName);
            }
        }

        internal static int FreePort()
        {
            // Port 0 lets the operating system pick a free loopback port. The probe is stopped at
            // once so the caller can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
