/*
 * Keeps the dialog's fixed selection handler and a replaceable list of its mail view models.
 */
using System.Collections.Generic;
using _prironor.OutlookIntegration.Email;

namespace pelranor.Outlook.UI.ViewModels
{
    public partial class ArchiveEmailsDialogViewModel
    {
        private readonly ISelectedEmailHandler selectedEmailHandler;

        private List<MailItemViewModel> emails;
    }
}
