// Stand-in for CommonServiceLocator 1.x (Microsoft.Practices.ServiceLocation): the locator interface
// and its static Current.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>
    /// Unity's IServiceLocator also declares GetAllInstances(Type) and a keyed
    /// GetInstance&lt;TService&gt;(string); this stub declares neither.
    /// </summary>
    public interface IServiceLocator : IServiceProvider
    {
        object GetInstance(Type serviceType, string key = null);

        TService GetInstance<TService>();

        IEnumerable<TService> GetAllInstances<TService>();
    }

    public delegate IServiceLocator ServiceLocatorProvider();

    public static class ServiceLocator
    {
        private static ServiceLocatorProvider currentProvider;

        public static IServiceLocator Current => currentProvider();

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            currentProvider = newProvider;
        }
    }
}
