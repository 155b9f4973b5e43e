// Stand-in for Unity 3's UnityContainerExtensions: the overloads that the project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Unity
{
    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), null, null, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, string name, params InjectionMember[] injectionMembers)
            => container.RegisterType(from, to, name, null, injectionMembers);

        public static IUnityContainer RegisterType(this IUnityContainer container, Type t, string name, params InjectionMember[] injectionMembers)
            => container.RegisterType(null, t, name, null, injectionMembers);

        public static IUnityContainer RegisterType(this IUnityContainer container, Type t, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
            => container.RegisterType(null, t, name, lifetimeManager, injectionMembers);

        /// <summary>
        /// This overload and the next pass null as the lifetime manager, whereas Unity's own
        /// overloads pass a new ContainerControlledLifetimeManager.
        /// </summary>
        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance)
            => container.RegisterInstance(typeof(TInterface), null, instance, null);

        public static IUnityContainer RegisterInstance(this IUnityContainer container, Type t, string name, object instance)
            => container.RegisterInstance(t, name, instance, null);

        public static IUnityContainer RegisterInstance(this IUnityContainer container, Type t, object instance, LifetimeManager lifetimeManager)
            => container.RegisterInstance(t, null, instance, lifetimeManager);

        public static T Resolve<T>(this IUnityContainer container, params ResolverOverride[] overrides)
            => (T)container.Resolve(typeof(T), null, overrides);

        public static bool IsRegistered(this IUnityContainer container, Type typeToCheck)
            => container.IsRegistered(typeToCheck, null);
    }
}
