/*
 * Code-behind of the archive dialog view, whose constructor only loads its XAML.
 */
namespace pelranor.Outlook.UI.Views
{
    using System.Windows.Controls;

    public partial class ArchiveEmailsDialogView : UserControl
    {
        public ArchiveEmailsDialogView()
        {
            InitializeComponent();
        }
    }
}
