/*
 * Creates an add-key view model, passing it the action to run when closing.
 */
using System;
using pelranor.Outlook.UI.ViewModels;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    public interface IAddKeyViewModelFactory
    {
        AddKeyViewModel Create(Action closeAction);
    }
}
