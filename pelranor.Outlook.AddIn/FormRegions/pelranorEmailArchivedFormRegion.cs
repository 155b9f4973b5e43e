using System.Windows.Forms;
using Microsoft.Office.Tools.Outlook;
using pelranor.Outlook.UI.Resources;

namespace pelranor.Outlook.AddIn
{
    /// <summary>
    /// Shown in a mail that is archived (SetupDialogViewModel registers it for this message class).
    /// </summary>
    internal class pelranorEmailArchivedFormRegion : FormRegionBase
    {
        public const string MessageClass = "IPM.Note.pelranor.Archived";

        public pelranorEmailArchivedFormRegion()
        {
            this.Controls.Add(new PictureBox { Image = ModuleStrings.pelranor_logo, SizeMode = PictureBoxSizeMode.AutoSize });
        }
    }
}
