/*
 * Wraps a Unity container behind the IDependencyContainer abstraction, so code that uses that
 * interface never touches Unity types. Bootstrapper registers it as a type, and Unity supplies the
 * IUnityContainer constructor argument. Each registration method returns the adapter itself so
 * calls can be chained. Resolve with parameters hands them to InternalOrderedParametersOverride,
 * and CreateChildContainer wraps the child in a new adapter.
 */
using System;
using _prironor.ApplicationExtensions.DependencyInjection;
using Microsoft.Practices.Prism.UnityExtensions;
using Microsoft.Practices.Unity;
using LifetimeManager = _prironor.ApplicationExtensions.DependencyInjection.LifetimeManager;

namespace pelranor.Outlook.AddIn.Bootstrapping
{
    internal class DependencyContainerAdapter : IDependencyContainer
    {
        private IUnityContainer container;

        public DependencyContainerAdapter(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Unity's RegisterInstance takes the name before the instance, so the arguments are
        /// reordered here.
        /// </summary>
        public IDependencyContainer RegisterInstance(Type t, object instance, string name = null)
        {
            this.container.RegisterInstance(t, name, instance);
            return this;
        }

        public IDependencyContainer RegisterInstance<TFrom>(object instance, string name = null)
        {
            this.RegisterInstance(typeof(TFrom), instance, name);
            return this;
        }

        /// <summary>
        /// LifetimeManager.Singleton maps to ContainerControlledLifetimeManager, and any other
        /// value uses Unity's default transient lifetime. A null from registers the concrete type
        /// under its own type. A non-empty injectionMembers array becomes an InjectionConstructor,
        /// which selects the constructor matching those values; a null or empty array leaves
        /// constructor selection to Unity.
        /// </summary>
        public IDependencyContainer RegisterType(
            Type from,
            Type to,
            string name,
            LifetimeManager lifetime,
            params object[] injectionMembers)
        {
            if (lifetime == LifetimeManager.Singleton)
            {
                if (from != null)
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                    {
                        this.container.RegisterType(from, to, name, new ContainerControlledLifetimeManager(), new InjectionConstructor(injectionMembers));
                    }
                    else
                    {
                        this.container.RegisterType(from, to, name, new ContainerControlledLifetimeManager());
                    }
                }
                else
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                    {
                        this.container.RegisterType(to, name, new ContainerControlledLifetimeManager(), new InjectionConstructor(injectionMembers));
                    }
                    else
                    {
                        this.container.RegisterType(to, name, new ContainerControlledLifetimeManager());
                    }
                }
            }
            else
            {
                if (from != null)
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                    {
                        this.container.RegisterType(from, to, name, new InjectionConstructor(injectionMembers));
                    }
                    else
                    {
                        this.container.RegisterType(from, to, name);
                    }
                }
                else
                {
                    if (injectionMembers != null && injectionMembers.Length > 0)
                    {
                        this.container.RegisterType(to, name, new InjectionConstructor(injectionMembers));
                    }
                    else
                    {
                        this.container.RegisterType(to, name);
                    }
                }
            }

            return this;
        }

        public IDependencyContainer RegisterType<TFrom, TTo>(string name = null, LifetimeManager lifetime = LifetimeManager.Transient, params object[] injectionMembers)
        {
            return this.RegisterType(typeof(TFrom), typeof(TTo), name, lifetime, injectionMembers);
        }

        public IDependencyContainer RegisterType<TTo>(string name = null, LifetimeManager lifetime = LifetimeManager.Transient, params object[] injectionMembers)
        {
            // Passing null as from sends the call down the branches that register TTo as itself.
            return this.RegisterType(null, typeof(TTo), name, lifetime, injectionMembers);
        }

        public object Resolve(Type t, string name)
        {
            return this.container.Resolve(t, name);
        }

        public T Resolve<T>(params object[] parameters)
        {
            // The override hands the parameters out in order, one for each dependency Unity asks
            // about, so they must follow the order of the constructor's parameter types. With no
            // parameters it returns null for every request and Unity resolves as usual.
            return this.container.Resolve<T>(new InternalOrderedParametersOverride(parameters));
        }

        public System.Collections.Generic.IEnumerable<object> ResolveAll(Type t)
        {
            return this.container.ResolveAll(t);
        }

        public bool IsTypeRegistered(Type type)
        {
            return this.container.IsRegistered(type);
        }

        public T TryResolve<T>()
        {
            // TryResolve is the Prism UnityExtensions extension method on IUnityContainer.
            return this.container.TryResolve<T>();
        }

        public object TryResolve(Type typeToResolve)
        {
            return this.container.TryResolve(typeToResolve);
        }

        public IDependencyContainer CreateChildContainer()
        {
            // Registrations made through the returned adapter go to the child and do not change
            // this container.
            return new DependencyContainerAdapter(this.container.CreateChildContainer());
        }

        public void Dispose()
        {
            // Disposing the adapter disposes the wrapped Unity container, including the instances
            // it holds with container-controlled lifetime.
            this.container.Dispose();
        }
    }
}
