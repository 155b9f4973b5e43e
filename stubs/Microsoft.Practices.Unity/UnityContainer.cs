// Stand-in for the Unity 3 dependency injection container (Microsoft.Practices.Unity), which no package
// registry serves: a small container with constructor injection, named and default registrations,
// container-controlled lifetime, instances, ResolveAll of named registrations and child containers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer : IDisposable
    {
        IUnityContainer Parent { get; }

        IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);

        IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime);

        object Resolve(Type t, string name, params ResolverOverride[] resolverOverrides);

        IEnumerable<object> ResolveAll(Type t, params ResolverOverride[] resolverOverrides);

        bool IsRegistered(Type t, string name);

        IUnityContainer CreateChildContainer();
    }

    public class ResolutionFailedException : Exception
    {
        public ResolutionFailedException(Type typeRequested, string nameRequested, string message, Exception innerException = null)
            : base($"Resolution of the dependency failed, type = \"{typeRequested}\", name = \"{nameRequested ?? "(none)"}\": {message}", innerException)
        {
            this.TypeRequested = typeRequested;
        }

        public Type TypeRequested { get; }
    }

    public class UnityContainer : IUnityContainer, IBuilderContext
    {
        private readonly Dictionary<Tuple<Type, string>, Registration> registrations = new Dictionary<Tuple<Type, string>, Registration>();
        private readonly object sync;

        public UnityContainer()
            : this(null)
        {
        }

        private UnityContainer(UnityContainer parent)
        {
            this.Parent = parent;
            this.sync = parent?.sync ?? new object();
        }

        public IUnityContainer Parent { get; }

        public IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            var registration = new Registration
            {
                MappedTo = to,
                Lifetime = lifetimeManager,
                Constructor = injectionMembers?.OfType<InjectionConstructor>().LastOrDefault()
            };
            lock (this.sync)
            {
                this.registrations[Tuple.Create(from ?? to, name)] = registration;
            }
            return this;
        }

        public IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime)
        {
            var manager = lifetime ?? new ContainerControlledLifetimeManager();
            manager.SetValue(instance);
            lock (this.sync)
            {
                this.registrations[Tuple.Create(t, name)] = new Registration { MappedTo = instance?.GetType() ?? t, Lifetime = manager };
            }
            return this;
        }

        public object Resolve(Type t, string name, params ResolverOverride[] resolverOverrides)
        {
            lock (this.sync)
            {
                try
                {
                    return this.ResolveCore(t, name, resolverOverrides ?? new ResolverOverride[0]);
                }
                catch (ResolutionFailedException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new ResolutionFailedException(t, name, e.Message, e is TargetInvocationException ? e.InnerException : e);
                }
            }
        }

        public IEnumerable<object> ResolveAll(Type t, params ResolverOverride[] resolverOverrides)
        {
            var names = new List<string>();
            for (var container = this; container != null; container = (UnityContainer)container.Parent)
            {
                lock (this.sync)
                {
                    names.AddRange(container.registrations.Keys.Where(k => k.Item1 == t && k.Item2 != null && !names.Contains(k.Item2)).Select(k => k.Item2));
                }
            }
            return names.Select(n => this.Resolve(t, n, resolverOverrides)).ToList();
        }

        public bool IsRegistered(Type t, string name)
        {
            lock (this.sync)
            {
                return this.Find(t, name) != null;
            }
        }

        public IUnityContainer CreateChildContainer()
        {
            return new UnityContainer(this);
        }

        /// <summary>
        /// Disposes what this container's lifetime managers hold (not the container itself).
        /// </summary>
        public void Dispose()
        {
            List<Registration> owned;
            lock (this.sync)
            {
                owned = this.registrations.Values.ToList();
                this.registrations.Clear();
            }
            foreach (var disposable in owned.Select(r => r.Lifetime?.GetValue()).OfType<IDisposable>().Where(d => d != this).Distinct())
            {
                disposable.Dispose();
            }
        }

        object IBuilderContext.NewBuildUp(Type type, string name)
        {
            return this.ResolveCore(type, name, new ResolverOverride[0]);
        }

        private Registration Find(Type t, string name)
        {
            for (var container = this; container != null; container = (UnityContainer)container.Parent)
            {
                if (container.registrations.TryGetValue(Tuple.Create(t, name), out var registration))
                {
                    return registration;
                }
            }
            return null;
        }

        private object ResolveCore(Type t, string name, ResolverOverride[] overrides)
        {
            var registration = this.Find(t, name);
            if (registration == null)
            {
                if (t == typeof(IUnityContainer) || t == typeof(UnityContainer))
                {
                    return this;
                }
                if (name != null || t.IsInterface || t.IsAbstract || t.IsPrimitive || t == typeof(string))
                {
                    throw new ResolutionFailedException(t, name, "the type is not registered and cannot be constructed");
                }
                return this.Build(t, null, overrides);
            }

            var existing = registration.Lifetime?.GetValue();
            if (existing != null)
            {
                return existing;
            }

            // Built with this container's registrations, even when the registration belongs to a parent.
            var built = this.Build(registration.MappedTo, registration.Constructor, overrides);
            registration.Lifetime?.SetValue(built);
            return built;
        }

        private object Build(Type type, InjectionConstructor injectionConstructor, ResolverOverride[] overrides)
        {
            if (type.IsGenericTypeDefinition)
            {
                throw new ResolutionFailedException(type, null, "an open generic type cannot be constructed");
            }
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
            ConstructorInfo constructor;
            if (injectionConstructor != null)
            {
                constructor = constructors.FirstOrDefault(c => injectionConstructor.Matches(c.GetParameters()))
                    ?? throw new ResolutionFailedException(type, null, "no constructor matches the injected parameters");
            }
            else
            {
                // Takes the public constructor with the most parameters, picking the first in
                // reflection order on a tie and ignoring any [InjectionConstructor] attribute;
                // Unity 3 honours that attribute and throws when several constructors share the
                // largest parameter count.
                constructor = constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                    ?? throw new ResolutionFailedException(type, null, "the type has no public constructor");
            }

            var parameters = constructor.GetParameters();
            var arguments = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                var parameterType = parameters[i].ParameterType;
                IDependencyResolverPolicy policy = null;
                if (injectionConstructor != null)
                {
                    policy = injectionConstructor.Values[i].GetResolverPolicy(parameterType);
                }
                else
                {
                    foreach (var resolverOverride in overrides)
                    {
                        policy = resolverOverride.GetResolver(this, parameterType);
                        if (policy != null)
                        {
                            break;
                        }
                    }
                }
                // Dependencies are resolved with an empty override list, so overrides reach only
                // the constructor of the type asked for; in Unity 3 a resolver override applies
                // throughout the build of the whole object graph.
                arguments[i] = policy != null ? policy.Resolve(this) : this.ResolveCore(parameterType, null, new ResolverOverride[0]);
            }
            return constructor.Invoke(arguments);
        }

        private class Registration
        {
            public Type MappedTo;
            public LifetimeManager Lifetime;
            public InjectionConstructor Constructor;
        }
    }
}
