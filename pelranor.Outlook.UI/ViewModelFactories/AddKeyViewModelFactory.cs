/*
 * Builds an AddKeyViewModel for the add-key dialog on each Create call. Every call resolves a new
 * view model from a fresh child of the injected container and wraps the caller's close action as
 * its close command.
 */
using _prironor.ApplicationExtensions.DependencyInjection;
using pelranor.Outlook.UI.ViewModels;
using Microsoft.Practices.Prism.Commands;
using System;
using pelranor.Outlook.Common.Entities;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    internal class AddKeyViewModelFactory : IAddKeyViewModelFactory
    {
        private IDependencyContainer container;

        /// <summary>
        /// The container is required, so a null one throws here rather than on the first Create.
        /// </summary>
        public AddKeyViewModelFactory(IDependencyContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            this.container = container;
        }

        public AddKeyViewModel Create(Action closeAction)
        {
            var childContainer = this.container.CreateChildContainer();
            var viewModel = childContainer.Resolve<AddKeyViewModel>();
            viewModel.CloseKeyDialogCommand = new DelegateCommand(closeAction);
            return viewModel;
        }
    }
}
