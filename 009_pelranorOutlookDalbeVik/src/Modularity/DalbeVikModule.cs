using _prironor.ApplicationExtensions.DependencyInjection;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using pelranor.Outlook.Common.Services;


namespace pelranor.Outlook.DalbeVik.Modularity
{
  internal class DalbeVikModule : IModule
  {
    private IDependencyContainer container;

    public DalbeVikModule(IDependencyContainer container, IRegionManager regionManager)
    {
      this.container = container;
    }

    #region IModule Members

    /// <summary>
    /// Both are singletons, so one service instance, and the one proxy built in its constructor,
    /// handles every archive call.
    /// </summary>
    public void Initialize()
    {
      this.container.RegisterType<IPelranorWebServiceFactory, PelranorWebServiceFactory>(lifetimeManager: LifetimeManager.Singleton);
      this.container.RegisterType<IEmailArchiveService, EmailArchiveService>(lifetimeManager: LifetimeManager.Singleton);
    }

    #endregion
  }
}
