/*
 * Code-behind of the setup dialog view, whose constructor only loads its XAML.
 */
namespace pelranor.Outlook.UI.Views
{
    using System.Windows.Controls;

    public partial class SetupDialogView : UserControl
    {
        public SetupDialogView()
        {
            InitializeComponent();
        }
    }
}
