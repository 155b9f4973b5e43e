// Stand-in for Prism 5's bootstrapper and Unity extensions (Microsoft.Practices.Prism,
// Microsoft.Practices.Prism.UnityExtensions): Run in Prism's order, TryResolve and the Unity-backed
// service locator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;

namespace Microsoft.Practices.Prism
{
    public abstract class Bootstrapper
    {
        protected ILoggerFacade Logger { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        public abstract void Run();

        protected virtual ILoggerFacade CreateLogger() => new TextLogger();

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected abstract void InitializeModules();

        private class TextLogger : ILoggerFacade
        {
            /// <summary>
            /// Writes to standard error without a timestamp. Prism's TextLogger writes to standard
            /// output and includes a timestamp.
            /// </summary>
            public void Log(string message, Category category, Priority priority) => Console.Error.WriteLine($"{category.ToString().ToUpperInvariant()}: {message}. Priority: {priority}.");
        }
    }
}

namespace Microsoft.Practices.Prism.UnityExtensions
{
    public abstract class UnityBootstrapper : Bootstrapper
    {
        public IUnityContainer Container { get; protected set; }

        public override void Run()
        {
            this.Logger = this.CreateLogger();
            this.ModuleCatalog = this.CreateModuleCatalog();
            this.Container = this.CreateContainer();
            this.ConfigureContainer();
            this.ConfigureServiceLocator();
            this.Shell = this.CreateShell();
            if (this.Shell != null)
            {
                RegionManager.SetRegionManager(this.Shell, this.Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                this.InitializeShell();
            }
            this.InitializeModules();
        }

        protected virtual IUnityContainer CreateContainer() => new UnityContainer();

        protected virtual void ConfigureContainer()
        {
            this.Container.RegisterInstance<IUnityContainer>(this.Container);
            this.Container.RegisterInstance<ILoggerFacade>(this.Logger);
            this.Container.RegisterInstance<IModuleCatalog>(this.ModuleCatalog);
            // These registrations replace any made earlier. Prism registers its defaults only
            // where the type is not already registered.
            this.Container.RegisterType<IServiceLocator, UnityServiceLocatorAdapter>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IModuleManager, ModuleManager>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = this.Container.Resolve<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected override void InitializeModules()
        {
            this.Container.Resolve<IModuleManager>().Run();
        }
    }

    public class UnityServiceLocatorAdapter : IServiceLocator
    {
        private readonly IUnityContainer container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Failures escape as Unity's exception. The service locator base class wraps them in
        /// ActivationException.
        /// </summary>
        public object GetInstance(Type serviceType, string key = null) => this.container.Resolve(serviceType, key);

        public TService GetInstance<TService>() => (TService)this.GetInstance(typeof(TService));

        public IEnumerable<TService> GetAllInstances<TService>() => this.container.ResolveAll(typeof(TService)).Cast<TService>();

        object IServiceProvider.GetService(Type serviceType) => this.GetInstance(serviceType);
    }

    public static class UnityContainerHelper
    {
        /// <summary>Resolves the type, or gives its default value where it cannot be resolved.</summary>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            var result = container.TryResolve(typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object TryResolve(this IUnityContainer container, Type typeToResolve)
        {
            // Only ResolutionFailedException yields null here. Prism's TryResolve catches any
            // exception.
            try
            {
                return container.Resolve(typeToResolve, null);
            }
            catch (ResolutionFailedException)
            {
                return null;
            }
        }
    }
}
