// Stand-in for Unity 3's lifetime managers, injection members, parameter values and resolver overrides,
// and the ObjectBuilder2 shapes (IBuilderContext, IDependencyResolverPolicy) that they hand on.
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ObjectBuilder2;

namespace Microsoft.Practices.ObjectBuilder2
{
    /// <summary>The build in progress: what a resolver policy asks for further dependencies.</summary>
    public interface IBuilderContext
    {
        object NewBuildUp(Type type, string name);
    }

    public interface IDependencyResolverPolicy
    {
        object Resolve(IBuilderContext context);
    }
}

namespace Microsoft.Practices.Unity
{
    public abstract class LifetimeManager
    {
        public abstract object GetValue();

        public abstract void SetValue(object newValue);
    }

    /// <summary>Holds the one instance for the container that owns the registration.</summary>
    public class ContainerControlledLifetimeManager : LifetimeManager
    {
        private object value;

        public override object GetValue() => this.value;

        public override void SetValue(object newValue) => this.value = newValue;
    }

    public abstract class InjectionMember
    {
    }

    /// <summary>Selects the constructor whose parameters take the given values, and passes them.</summary>
    public class InjectionConstructor : InjectionMember
    {
        public InjectionConstructor(params object[] parameterValues)
        {
            this.Values = (parameterValues ?? new object[0]).Select(InjectionParameterValue.ToParameter).ToArray();
        }

        internal InjectionParameterValue[] Values { get; }

        internal bool Matches(ParameterInfo[] parameters)
        {
            return parameters.Length == this.Values.Length
                && parameters.Select((p, i) => this.Values[i].MatchesType(p.ParameterType)).All(m => m);
        }
    }

    public abstract class InjectionParameterValue
    {
        /// <summary>A Type is resolved from the container, any other value is passed as it is.</summary>
        public static InjectionParameterValue ToParameter(object value)
        {
            if (value is InjectionParameterValue parameterValue)
            {
                return parameterValue;
            }
            if (value is Type type)
            {
                return new ResolvedParameter(type);
            }
            return new InjectionParameter(value);
        }

        public abstract bool MatchesType(Type t);

        public abstract IDependencyResolverPolicy GetResolverPolicy(Type typeToBuild);
    }

    public class InjectionParameter : InjectionParameterValue
    {
        private readonly object value;

        public InjectionParameter(object parameterValue)
        {
            this.value = parameterValue;
        }

        public override bool MatchesType(Type t) => this.value == null ? !t.IsValueType : t.IsInstanceOfType(this.value);

        public override IDependencyResolverPolicy GetResolverPolicy(Type typeToBuild) => new Policy(c => this.value);

        private class Policy : IDependencyResolverPolicy
        {
            private readonly Func<IBuilderContext, object> resolve;

            public Policy(Func<IBuilderContext, object> resolve)
            {
                this.resolve = resolve;
            }

            public object Resolve(IBuilderContext context) => this.resolve(context);
        }

        internal static IDependencyResolverPolicy For(Func<IBuilderContext, object> resolve) => new Policy(resolve);
    }

    public class ResolvedParameter : InjectionParameterValue
    {
        private readonly Type type;
        private readonly string name;

        public ResolvedParameter(Type parameterType, string name = null)
        {
            this.type = parameterType;
            this.name = name;
        }

        public override bool MatchesType(Type t) => t.IsAssignableFrom(this.type);

        public override IDependencyResolverPolicy GetResolverPolicy(Type typeToBuild) => InjectionParameter.For(c => c.NewBuildUp(this.type, this.name));
    }

    /// <summary>Supplies values at resolve time for the dependencies of the constructor being built.</summary>
    public abstract class ResolverOverride
    {
        public abstract IDependencyResolverPolicy GetResolver(IBuilderContext context, Type dependencyType);
    }
}
