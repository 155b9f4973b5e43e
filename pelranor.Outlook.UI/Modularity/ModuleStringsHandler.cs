using System;
using _prironor.ApplicationExtensions.DependencyInjection;
using _prironor.ApplicationExtensions.Events;
using _prironor.OutlookIntegration.Region;
using _prironor.OutlookIntegration.Services;
using _prironor.OutlookIntegration.ViewModels;
using _prironor.WpfExtensions.Helpers;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using System.Drawing;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.ViewModels;
using pelranor.Outlook.UI.Events;
using pelranor.Outlook.UI.Resources;
using pelranor.Outlook.UI.Services;
using pelranor.Outlook.UI.Validations;
using pelranor.Outlook.UI.ViewModelFactories;
using pelranor.Outlook.UI.ViewModels;
using pelranor.Outlook.UI.Views;

namespace pelranor.Outlook.UI.Modularity
{
    /// <summary>
    /// Answers localized string and button image requests from this module's resources.
    /// </summary>
    public class ModuleStringsHandler
    {
        /// <summary>
        /// Prism keeps only a weak reference to these handlers by default, so the instance must be
        /// held elsewhere to keep answering.
        /// </summary>
        public ModuleStringsHandler(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<GetLocalizedStringEvent>().Subscribe(GetLocalizedString);
            eventAggregator.GetEvent<GetButtonImageEvent>().Subscribe(this.GetImage);
        }

        /// <summary>
        /// A missing key or a resource that is not a Bitmap leaves args untouched.
        /// </summary>
        private void GetImage(ButtonImageEventArgs args)
        {
            var obj = ModuleStrings.ResourceManager.GetObject(args.Key);
            if (obj is Bitmap)
            {
                args.SetImageValue(obj as Bitmap);
            }
        }

        /// <summary>
        /// No culture is passed, so the lookup uses the current UI culture.
        /// </summary>
        private void GetLocalizedString(LocalizedStringEventArgs args)
        {
            var value = ModuleStrings.ResourceManager.GetString(args.Key);
            // Missing or blank strings are not added, so a requester taking the first value gets
            // only a real string.
            if (!string.IsNullOrWhiteSpace(value))
            {
                args.AddStringValue(value);
            }
        }
    }
}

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
            // Registering the instance holds it strongly, which keeps its weak event subscriptions
            // alive for the module's lifetime.
            this.container.RegisterInstance(this.container.TryResolve<ModuleStringsHandler>());

            // Held for the same reason: it listens for ShowMessageEvent.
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

            // Options view goes to the options region; the dialog views below all share
            // "DialogMainRegion".
            this.container.RegisterAndCreateTemplate<PelranorSettingsViewModel, PelranorSettingsView>(RegionNames.OptionsMainRegion);
            this.container.RegisterAndCreateTemplate<ArchiveEmailsDialogViewModel, ArchiveEmailsDialogView>(RegionNames.DialogMainRegion);
            this.container.RegisterAndCreateTemplate<MailArchiveProcessViewModel, MailArchiveProcessView>();

            this.container.RegisterAndCreateTemplate<SetupDialogViewModel, SetupDialogView>(RegionNames.DialogMainRegion);
            this.container.RegisterAndCreateTemplate<AddKeyViewModel, AddKeyView>(RegionNames.DialogMainRegion);

            this.container.RegisterInstance(this.container.TryResolve<ExportEmailDialogService>());
            this.container.RegisterInstance(this.container.TryResolve<SetupDialogService>());
            this.container.RegisterInstance(this.container.TryResolve<EmailPropertyService>());
        }
    }
}
