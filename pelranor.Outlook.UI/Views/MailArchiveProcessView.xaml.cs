/*
 * Code-behind of the archive process view, whose constructor only loads its XAML.
 */
namespace pelranor.Outlook.UI.Views
{
    using System.Windows.Controls;

    public partial class MailArchiveProcessView : UserControl
    {
        public MailArchiveProcessView()
        {
            InitializeComponent();
        }
    }
}
