/*
 * Declares the contracts of the Outlook UI: what the ribbon's buttons and context menu ask of the
 * shell for actions, enabled states, labels and images, and the mail, attachment and archive
 * dialog view models.
 */
using System.Drawing;
using _prironor.OutlookIntegration.Email;
using _prironor.OutlookIntegration.ViewModels;
using Microsoft.Office.Core;

namespace pelranor.Outlook.Common.ViewModels
{
    /// <summary>
    /// What the ribbon's callbacks ask.
    /// </summary>
    public interface IShellViewModel
    {
        void ExportEmailWizard(ISelectedEmailHandler selectedEmailHandler);

        void ExportEmailFastTrack(ISelectedEmailHandler selectedEmailHandler);

        bool ListExportButtonEnabled(ISelectedEmailHandler selectedEmailHandler);

        bool ItemExportButtonEnabled(ISelectedEmailHandler selectedEmailHandler);

        /// <summary>
        /// Label getters receive the asking ribbon control, while actions, enabled checks and
        /// images receive the selection handler instead.
        /// </summary>
        string GetExportButtonWizardLabel(IRibbonControl control);

        string GetExportButtonFastTrackLabel(IRibbonControl control);

        string GetGroupLabel(IRibbonControl control);

        string GetContextMenuButtonWizardLabel(IRibbonControl control);

        string GetContextMenuButtonFastTrackLabel(IRibbonControl control);

        Bitmap GetExportMailWizardImage(ISelectedEmailHandler selectedEmailHandler);

        Bitmap GetExportMailFastTrackImage(ISelectedEmailHandler selectedEmailHandler);

        void ResetEmail(ISelectedEmailHandler selectedEmailHandler);

        bool ResetEmailButtonEnabled(ISelectedEmailHandler selectedEmailHandler);

        bool IsAdminModeEnabled(ISelectedEmailHandler selectedEmailHandler);

        string GetAdminToolContextMenuButtonLabel(IRibbonControl control);

        string GetResetEmailButtonLabel(IRibbonControl control);

        Bitmap GetResetEmailImage(ISelectedEmailHandler selectedEmailHandler);
    }

    public interface IAttachmentViewModel : IAttachmentViewModelBase
    {
    }

    /// <summary>
    /// The mail view model carries attachment view models of this module's own attachment type.
    /// </summary>
    public interface IMailItemViewModel : IMailItemViewModelBase<IAttachmentViewModel>
    {
        string SelectedReceiverEmailAddress { get; set; }

        void SetArchivingProgressMesssageClass();

        void SetArchivedMessageClass();

        void ClearArchivedMessageClass();
    }

    /// <summary>
    /// Declares no members. The UI module registers ArchiveEmailsDialogViewModel as a singleton
    /// under this interface, so it serves only as a resolution key.
    /// </summary>
    public interface IArchiveEmailsDialogViewModel
    {
    }
}
