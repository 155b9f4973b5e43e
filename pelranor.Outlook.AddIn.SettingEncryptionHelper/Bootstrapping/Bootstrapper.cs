/*
 * Starts a Prism application with a Unity container and a WPF shell window. The bootstrapper
 * supplies a module catalog from the application configuration and an Enterprise Library logger.
 * InitializeModules registers the ILogger adapter, the IDependencyContainer adapter, the symmetric
 * encryption and the view-model templates before the base class loads modules, so modules can
 * resolve them. DependencyContainerAdapter maps IDependencyContainer calls onto Unity, and
 * InternalOrderedParametersOverride feeds the arguments of Resolve<T> by position. Log calls pass
 * ILogger to LoggerFacadeAdapter, then ILoggerFacade to EnterpriseLibraryLoggerAdapter, then the
 * static Enterprise Library Logger.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.Bootstrapping
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using _prironor.ApplicationExtensions;
    using _prironor.ApplicationExtensions.DependencyInjection;
    using _prironor.ApplicationExtensions.Logging;
    using _prironor.WpfExtensions.Helpers;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.ObjectBuilder2;
    using Microsoft.Practices.Prism.Logging;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.UnityExtensions;
    using Microsoft.Practices.Unity;
    using pelranor.Outlook.AddIn.SettingEncryptionHelper.Resources;
    using pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels;
    using pelranor.Outlook.AddIn.SettingEncryptionHelper.Views;
    using pelranor.Outlook.Common.Config;
    using Category = Microsoft.Practices.Prism.Logging.Category;
    using ILogger = _prironor.ApplicationExtensions.Logging.ILogger;
    using LifetimeManager = _prironor.ApplicationExtensions.DependencyInjection.LifetimeManager;
    using Priority = Microsoft.Practices.Prism.Logging.Priority;
    using ViewModels = pelranor.Outlook.AddIn.SettingEncryptionHelper.ViewModels;
    using Views = pelranor.Outlook.AddIn.SettingEncryptionHelper.Views;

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
            // Unity builds LoggerFacadeAdapter with the ILoggerFacade that the base class
            // registered from CreateLogger. As an instance registration, every ILogger resolve
            // returns this one adapter.
            this.Container.RegisterInstance<ILogger>(this.Container.Resolve<LoggerFacadeAdapter>());

            // A transient registration, so each resolve wraps the same Unity container in a new
            // adapter; Unity supplies itself as the IUnityContainer argument.
            this.Container.RegisterType<IDependencyContainer, DependencyContainerAdapter>();
            this.Container.RegisterType<ISymmetricEncryption, RijndaelManagedEncryption>();
            var dependencyContainer = this.Container.Resolve<IDependencyContainer>();

            // Without a region name these two calls only register the view models and add their
            // DataTemplates to the application resources.
            dependencyContainer.RegisterAndCreateTemplate<KeyGenerationViewModel, KeyGenerationView>();
            dependencyContainer.RegisterAndCreateTemplate<SettingEncryptionViewModel, SettingEncryptionView>();
            // The region name also registers MainViewModel as a view of MainRegion, so the region
            // shows it through the MainView template.
            dependencyContainer.RegisterAndCreateTemplate<MainViewModel, MainView>(RegionNames.MainRegion);

            base.InitializeModules();
        }

        protected override DependencyObject CreateShell()
        {
            // TryResolve returns null rather than throwing when Shell cannot be built.
            return this.Container.TryResolve<Shell>();
        }

        protected override void InitializeShell()
        {
            // The cast needs Shell to derive from Window.
            base.InitializeShell();

            ((Window)this.Shell).Show();
        }
    }

    /// <summary>
    /// Exposes a Unity container through IDependencyContainer; each registration method returns
    /// this adapter so calls can be chained.
    /// </summary>
    class DependencyContainerAdapter : IDependencyContainer, IDisposable
    {
        IUnityContainer container;

        public DependencyContainerAdapter(IUnityContainer container)
        {
            this.container = container;
        }

        public IDependencyContainer RegisterInstance(Type t, object instance, string name = null)
        {
            // Unity takes the name before the instance, so the arguments are reordered here.
            container.RegisterInstance(t, name, instance);
            return this;
        }

        public IDependencyContainer RegisterInstance<TFrom>(object instance, string name = null)
        {
            RegisterInstance(typeof(TFrom), instance, name);
            return this;
        }

        /// <summary>
        /// LifetimeManager.Singleton becomes ContainerControlledLifetimeManager, one instance per
        /// container; any other value uses Unity's default, a new instance per resolve. A null from
        /// registers to under itself. A non-empty injectionMembers array becomes the constructor's
        /// argument list; otherwise Unity picks the constructor. For example,
        /// RegisterType&lt;MainViewModel&gt;() arrives with from null, Transient and an empty
        /// array, and ends in container.RegisterType(to, null).
        /// </summary>
        public IDependencyContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetime, params object[] injectionMembers)
        {
            if (lifetime == LifetimeManager.Singleton)
            {
                if (from != null)
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                        container.RegisterType(from, to, name, new ContainerControlledLifetimeManager(), new InjectionConstructor(injectionMembers));
                    else
                        container.RegisterType(from, to, name, new ContainerControlledLifetimeManager());
                }
                else
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                        container.RegisterType(to, name, new ContainerControlledLifetimeManager(), new InjectionConstructor(injectionMembers));
                    else
                        container.RegisterType(to, name, new ContainerControlledLifetimeManager());
                }
            }
            else
            {
                if (from != null)
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                        container.RegisterType(from, to, name, new InjectionConstructor(injectionMembers));
                    else
                        container.RegisterType(from, to, name);
                }
                else
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                        container.RegisterType(to, name, new InjectionConstructor(injectionMembers));
                    else
                        container.RegisterType(to, name);
                }
            }

            return this;
        }

        public IDependencyContainer RegisterType<TFrom, TTo>(string name = null, LifetimeManager lifetime = LifetimeManager.Transient, params object[] injectionMembers)
        {
            return RegisterType(typeof(TFrom), typeof(TTo), name, lifetime, injectionMembers);
        }

        /// <summary>
        /// Passing null as from registers TTo as its own key.
        /// </summary>
        public IDependencyContainer RegisterType<TTo>(string name = null, LifetimeManager lifetime = LifetimeManager.Transient, params object[] injectionMembers)
        {
            return RegisterType(null, typeof(TTo), name, lifetime, injectionMembers);
        }

        public object Resolve(Type t, string name)
        {
            return container.Resolve(t, name);
        }

        public T Resolve<T>(params object[] parameters)
        {
            // A new override per call, because the override consumes its values as Unity asks for
            // them. With no parameters it returns null for every request and Unity resolves as
            // usual.
            return container.Resolve<T>(new InternalOrderedParametersOverride(parameters));
        }

        public System.Collections.Generic.IEnumerable<object> ResolveAll(Type t)
        {
            return container.ResolveAll(t);
        }

        public bool IsTypeRegistered(Type type)
        {
            return container.IsRegistered(type);
        }

        public T TryResolve<T>()
        {
            return container.TryResolve<T>();
        }

        public object TryResolve(Type typeToResolve)
        {
            return container.TryResolve(typeToResolve);
        }

        public IDependencyContainer CreateChildContainer()
        {
            // The child adapter wraps the child container, so its registrations do not reach this
            // container.
            return new DependencyContainerAdapter(this.container.CreateChildContainer());
        }

        public void Dispose()
        {
            this.container.Dispose();
        }
    }

    /// <summary>
    /// Represents an override to pass an exact sequence of parameter values to the target resolution.
    /// </summary>
    class InternalOrderedParametersOverride : ResolverOverride
    {
        /// <summary>
        /// Holds one value per dependency, in the order given to Resolve&lt;T&gt;.
        /// </summary>
        private readonly System.Collections.Generic.Queue<InjectionParameterValue> parameterValues;

        /// <summary>
        /// Create an instance of <see cref="InternalOrderedParametersOverride"/> with a collection of values.
        /// </summary>
        /// <param name="parameterValues">Parameter values that will overriden. Every value can be a either normal value or an instance of InjectionParameterValue.</param>
        public InternalOrderedParametersOverride(IEnumerable<object> parameterValues)
        {
            this.parameterValues = new Queue<InjectionParameterValue>();
            foreach (object item in parameterValues)
            {
                // ToParameter keeps an InjectionParameterValue as it is and wraps any other value.
                this.parameterValues.Enqueue(InjectionParameterValue.ToParameter(item));
            }
        }

        /// <summary>
        /// Return a corresponding instance of a <see cref="IDependencyResolverPolicy"/> that can be used
        /// to resolve a dependency of type <paramref name="dependencyType"/>.
        /// </summary>
        /// <param name="context">Current build context. The context provides access to the <see cref="IBuilderContext.PersistentPolicies"/>
        /// in case the policy needs it to build the resolver.</param>
        /// <param name="dependencyType">The type of dependency that will be resolved. It will only be used by InjectionParameterValues that
        /// can be constructed without knowing the dependency type.</param>
        /// <returns>The resolver.</returns>
        public override IDependencyResolverPolicy GetResolver(IBuilderContext context, Type dependencyType)
        {
            // Once the queue is empty, null lets Unity resolve the remaining dependencies itself.
            // With values "a" and 5, the first dependency asked for gets "a", the second 5, and
            // any later one null.
            if (this.parameterValues.Count < 1)
                return null;

            InjectionParameterValue value = this.parameterValues.Dequeue();
            return value.GetResolverPolicy(dependencyType);
        }
    }

    class EnterpriseLibraryLoggerAdapter : ILoggerFacade
    {
        public EnterpriseLibraryLoggerAdapter()
        {
            // Builds the LogWriter from the Enterprise Library logging configuration and sets it
            // on the static Logger, which every adapter instance shares.
            Logger.SetLogWriter(new LogWriterFactory().Create());
        }

        public void Log(string message, Category category, Priority priority)
        {
            // The category name becomes the log category, and the priority is written as its
            // number; for Prism's Priority.High that is 1.
            Logger.Write(message, category.ToString(), (int)priority);
        }
    }

    class LoggerFacadeAdapter : ILogger
    {
        private ILoggerFacade loggerfacade;

        public LoggerFacadeAdapter(ILoggerFacade loggerfacade)
        {
            this.loggerfacade = loggerfacade;
        }

        public void Log(string message, _prironor.ApplicationExtensions.Logging.Category category, _prironor.ApplicationExtensions.Logging.Priority priority)
        {
            // Both casts go by the underlying number, so a value maps to the member in the same
            // position; for example, Category.Warn (3) becomes Prism's Category.Warn.
            loggerfacade.Log(message, (Microsoft.Practices.Prism.Logging.Category)category, (Microsoft.Practices.Prism.Logging.Priority)priority);
        }
    }
}
