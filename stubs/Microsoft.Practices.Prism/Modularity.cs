// Stand-in for Prism 5's modularity (Microsoft.Practices.Prism.Modularity): modules listed in the
// `modules` configuration section, loaded from their assembly files and initialised through the
// container in the listed order.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        public string ModuleType { get; set; }

        /// <summary>The assembly file, relative to the application's folder.</summary>
        public string Ref { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
    }

    public class ModuleCatalog : IModuleCatalog
    {
        protected readonly List<ModuleInfo> Items = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules
        {
            get
            {
                this.Load();
                return this.Items;
            }
        }

        protected virtual void Load()
        {
        }
    }

    /// <summary>Reads the modules of the application's `modules` configuration section.</summary>
    public class ConfigurationModuleCatalog : ModuleCatalog
    {
        private bool loaded;

        protected override void Load()
        {
            if (this.loaded)
            {
                return;
            }
            this.loaded = true;
            var section = ConfigurationManager.GetSection("modules") as ModulesConfigurationSection;
            if (section == null)
            {
                return;
            }
            foreach (ModuleConfigurationElement element in section.Modules)
            {
                // startupLoaded is not carried into ModuleInfo, so a module marked false is still
                // initialised at Run. In Prism it becomes on-demand and is skipped until
                // requested.
                this.Items.Add(new ModuleInfo { ModuleName = element.ModuleName, ModuleType = element.ModuleType, Ref = element.AssemblyFile });
            }
        }
    }

    public class ModulesConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true)]
        [ConfigurationCollection(typeof(ModuleConfigurationElementCollection), AddItemName = "module")]
        public ModuleConfigurationElementCollection Modules => (ModuleConfigurationElementCollection)this[""];
    }

    public class ModuleConfigurationElementCollection : ConfigurationElementCollection
    {
        public ModuleConfigurationElementCollection()
        {
            this.AddElementName = "module";
        }

        protected override ConfigurationElement CreateNewElement() => new ModuleConfigurationElement();

        protected override object GetElementKey(ConfigurationElement element) => ((ModuleConfigurationElement)element).ModuleName;
    }

    public class ModuleConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("assemblyFile", IsRequired = true)]
        public string AssemblyFile => (string)this["assemblyFile"];

        [ConfigurationProperty("moduleType", IsRequired = true)]
        public string ModuleType => (string)this["moduleType"];

        [ConfigurationProperty("moduleName", IsRequired = true, IsKey = true)]
        public string ModuleName => (string)this["moduleName"];

        [ConfigurationProperty("startupLoaded", DefaultValue = true)]
        public bool StartupLoaded => (bool)this["startupLoaded"];
    }

    public interface IModuleManager
    {
        void Run();
    }

    /// <summary>Loads each listed assembly, creates the module through the container and initialises it.</summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog catalog;
        private readonly IServiceLocator serviceLocator;

        public ModuleManager(IModuleCatalog catalog, IServiceLocator serviceLocator)
        {
            this.catalog = catalog;
            this.serviceLocator = serviceLocator;
        }

        public void Run()
        {
            // Modules are initialised in listed order. Prism's ModuleManager orders them by their
            // declared dependencies.
            foreach (var module in this.catalog.Modules.ToList())
            {
                var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, module.Ref));
                var typeName = module.ModuleType.Split(',')[0].Trim();
                // A missing assembly or type surfaces as its own reflection exception here. Prism
                // wraps such failures in ModuleTypeLoadingException or ModuleInitializeException.
                var type = assembly.GetType(typeName, true);
                ((IModule)this.serviceLocator.GetInstance(type)).Initialize();
            }
        }
    }
}
