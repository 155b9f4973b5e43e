/*
 * Builds a MailArchiveProcessViewModel for the archive progress dialog on each Create call. Each
 * one is resolved from its own child container after the chosen target service has been registered
 * in it. The caller's close action is then wrapped as its close command.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using pelranor.Outlook.UI.ViewModels;
using Microsoft.Practices.Prism.Commands;
using System;
using pelranor.Outlook.Common.Entities;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    internal class MailArchiveProcessViewModelFactory : IMailArchiveProcessViewModelFactory
    {
        private IDependencyContainer container;

        public MailArchiveProcessViewModelFactory(IDependencyContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            this.container = container;
        }

        public MailArchiveProcessViewModel Create(PelranorServiceSetting targetService, Action closeAction)
        {
            var childContainer = this.container.CreateChildContainer();
            // Registering on the child container rather than the shared one keeps each dialog's
            // target service apart from other resolutions.
            childContainer.RegisterInstance(targetService);
            var viewModel = childContainer.Resolve<MailArchiveProcessViewModel>();
            viewModel.CloseArchiveProcessDialogCommand = new DelegateCommand(closeAction);
            return viewModel;
        }
    }
}
