using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;

namespace pelranor.Outlook.AddIn.Bootstrapping
{
    /// <summary>
    /// Supplies resolve-time values in order: each dependency request takes the next queued value.
    /// </summary>
    internal class InternalOrderedParametersOverride : ResolverOverride
    {
        private readonly Queue<InjectionParameterValue> parameterValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalOrderedParametersOverride"/> class with given parameters.
        /// Parameters are provided per order of types in the construtor.
        /// </summary>
        /// <param name="parameterValues"></param>
        public InternalOrderedParametersOverride(IEnumerable<object> parameterValues)
        {
            this.parameterValues = new Queue<InjectionParameterValue>();
            foreach (var injectionParameterValue in parameterValues)
            {
                this.parameterValues.Enqueue(InjectionParameterValue.ToParameter(injectionParameterValue));
            }
        }

        /// <summary>
        /// Returns the resolver for the given type. 
        /// </summary>
        /// <param name="context">Current build context.</param>
        /// <param name="dependencyType">Type to find a resolver for.</param>
        /// <returns>The <see cref="IDependencyResolverPolicy"/> that can be used to resolve this type, or null 
        /// if this override can't find one.</returns>
        public override IDependencyResolverPolicy GetResolver(IBuilderContext context, Type dependencyType)
        {
            // Once the queue is empty, returning null lets Unity resolve the remaining
            // dependencies itself.
            if (this.parameterValues.Count < 1)
            {
                return null;
            }

            // Each value is consumed by one request. The requested type only guides how the value
            // is turned into a resolver policy.
            return this.parameterValues.Dequeue().GetResolverPolicy(dependencyType);
        }
    }
}
