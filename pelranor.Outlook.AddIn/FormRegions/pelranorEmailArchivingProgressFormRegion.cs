using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using pelranor.Outlook.UI.Resources;

namespace pelranor.Outlook.AddIn
{
    /// <summary>
    /// Shown in a mail that is being archived (SetupDialogViewModel registers it for this message class).
    /// </summary>
    internal class pelranorEmailArchivingProgressFormRegion : FormRegionBase
    {
        public const string MessageClass = "IPM.Note.pelranor.ArchivingProgress";

        public pelranorEmailArchivingProgressFormRegion()
        {
            this.Controls.Add(new PictureBox { Image = ModuleStrings.uploading, SizeMode = PictureBoxSizeMode.AutoSize });
        }
    }
}
