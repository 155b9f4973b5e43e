/*
 * Declares the container abstraction that the modules register with and resolve from:
 * registrations by instance or by type mapping, optionally named and with a lifetime, then
 * resolution by type, by name, or of every registration for a type. The static extensions add
 * shorter overloads that forward to the interface members and fill in the arguments they leave
 * out.
 */
using System;
using System.Collections.Generic;

namespace _prironor.ApplicationExtensions.DependencyInjection
{
    public enum LifetimeManager
    {
        Transient,
        Singleton
    }

    /// <summary>
    /// The container abstraction that the modules register their types with.
    /// </summary>
    public interface IDependencyContainer : IDisposable
    {
        IDependencyContainer RegisterInstance(Type t, object instance, string name = null);

        IDependencyContainer RegisterInstance<TFrom>(object instance, string name = null);

        IDependencyContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params object[] injectionMembers);

        IDependencyContainer RegisterType<TFrom, TTo>(string name = null, LifetimeManager lifetimeManager = LifetimeManager.Transient, params object[] injectionMembers);

        IDependencyContainer RegisterType<TTo>(string name = null, LifetimeManager lifetimeManager = LifetimeManager.Transient, params object[] injectionMembers);

        object Resolve(Type t, string name);

        T Resolve<T>(params object[] parameters);

        IEnumerable<object> ResolveAll(Type t);

        bool IsTypeRegistered(Type type);

        T TryResolve<T>();

        object TryResolve(Type typeToResolve);

        IDependencyContainer CreateChildContainer();
    }

    public static class DependencyContainerExtensions
    {
        /// <summary>
        /// Registers the instance under its static type.
        /// </summary>
        public static IDependencyContainer RegisterInstance<T>(this IDependencyContainer container, T instance)
        {
            // typeof(T) is the compile-time type, so an instance held in a base or interface
            // variable is registered under that type, not its runtime type. Inference picks this
            // overload when T is not written, because the interface's generic overload cannot
            // infer TFrom.
            return container.RegisterInstance(typeof(T), instance);
        }

        public static IDependencyContainer RegisterType<TFrom, TTo>(this IDependencyContainer container, LifetimeManager lifetimeManager)
        {
            // Forwards with a null name and no injection members.
            return container.RegisterType<TFrom, TTo>(null, lifetimeManager);
        }
    }
}
