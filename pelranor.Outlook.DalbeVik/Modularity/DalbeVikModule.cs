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
    /// The factory is a singleton; the archive service is built at each resolve, so each archive run
    /// gets a service, and the proxy built in its constructor, for the target service of that run.
    /// </summary>
    public void Initialize()
    {
      this.container.RegisterType<IPelranorWebServiceFactory, PelranorWebServiceFactory>(lifetimeManager: LifetimeManager.Singleton);
      this.container.RegisterType<IEmailArchiveService, EmailArchiveService>(lifetimeManager: LifetimeManager.Transient);
    }

    #endregion
  }
}
