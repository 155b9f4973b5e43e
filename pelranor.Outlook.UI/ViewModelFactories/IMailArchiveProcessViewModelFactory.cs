/*
 * Creates an archive-process view model for one target service setting, passing it a close action.
 */
using System;
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.UI.ViewModels;

namespace pelranor.Outlook.UI.ViewModelFactories
{
    public interface IMailArchiveProcessViewModelFactory
    {
        MailArchiveProcessViewModel Create(PelranorServiceSetting targetService, Action closeAction);
    }
}
