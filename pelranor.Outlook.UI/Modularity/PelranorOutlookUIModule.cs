/*
 * Fills the dependency container when Prism initializes the module. Handlers for module strings
 * and message boxes are resolved and kept as instances, and factories, services and view models
 * are mapped as singletons. Each view model is passed with its view to RegisterAndCreateTemplate,
 * most of them with the region they show in. The dialog and e-mail property services are resolved
 * last, after every type above is registered.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using _prironor.OutlookIntegration.Region;
using _prironor.OutlookIntegration.ViewModels;
using _prironor.WpfExtensions.Helpers;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.ViewModels;
using pelranor.Outlook.UI.Resources;
using pelranor.Outlook.UI.Services;
using pelranor.Outlook.UI.Validations;
using pelranor.Outlook.UI.ViewModelFactories;
using pelranor.Outlook.UI.ViewModels;
using pelranor.Outlook.UI.Views;

namespace pelranor.Outlook.UI.Modularity
{
    internal class PelranorOutlookUIModule : IModule
    {
        private readonly IDependencyContainer container;

        public PelranorOutlookUIModule(IDependencyContainer container, IRegionManager regionManager)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // Resolving the concrete handler and registering the result as an instance makes later
            // requests return this one object.
            this.container.RegisterInstance(this.container.TryResolve<ModuleStringsHandler>());

            this.container.RegisterInstance(this.container.Resolve<MsgBoxHandler>());

            this.container.RegisterType<IAttachmentViewModelFactory<AttachmentViewModel>, AttachmentViewModelFactory>(LifetimeManager.Singleton);
            this.container.RegisterType<IMailItemViewModelFactory<MailItemViewModel, AttachmentViewModel>, MailItemViewModelFactory>(LifetimeManager.Singleton);
            this.container.RegisterType<IOpenInBrowserService, OpenInBrowserService>(LifetimeManager.Singleton);

            this.container.RegisterType<IGetResourceService, GetResourceService>(LifetimeManager.Singleton);

            this.container.RegisterType<IShellViewModel, ShellViewModel>(LifetimeManager.Singleton);
            this.container.RegisterType<IMailItemViewModel, ViewModels.MailItemViewModel>(LifetimeManager.Singleton);
            this.container.RegisterType<IMailArchiveProcessViewModelFactory, MailArchiveProcessViewModelFactory>(LifetimeManager.Singleton);
            this.container.RegisterType<IArchiveEmailsDialogViewModel, ArchiveEmailsDialogViewModel>(LifetimeManager.Singleton);
            this.container.RegisterType<IValidateSettingsLocation, ValidateSettingsLocation>(LifetimeManager.Singleton);

            this.container.RegisterType<IAddKeyViewModelFactory, AddKeyViewModelFactory>(LifetimeManager.Singleton);

            // The settings view goes to the options region, and the archive, setup and add-key
            // dialogs go to the dialog region. The archive process view is given no region name.
            this.container.RegisterAndCreateTemplate<PelranorSettingsViewModel, PelranorSettingsView>(RegionNames.OptionsMainRegion);
            this.container.RegisterAndCreateTemplate<ArchiveEmailsDialogViewModel, ArchiveEmailsDialogView>(RegionNames.DialogMainRegion);
            this.container.RegisterAndCreateTemplate<MailArchiveProcessViewModel, MailArchiveProcessView>();

            this.container.RegisterAndCreateTemplate<SetupDialogViewModel, SetupDialogView>(RegionNames.DialogMainRegion);
            this.container.RegisterAndCreateTemplate<AddKeyViewModel, AddKeyView>(RegionNames.DialogMainRegion);

            // These are resolved after all registrations, so their dependencies are available.
            // Registering the resolved objects as instances keeps these same objects for later
            // requests.
            this.container.RegisterInstance(this.container.TryResolve<ExportEmailDialogService>());
            this.container.RegisterInstance(this.container.TryResolve<SetupDialogService>());
            this.container.RegisterInstance(this.container.TryResolve<EmailPropertyService>());
        }
    }
}
