/*
 * Code-behind of the add-key view, whose constructor only loads its XAML.
 */
namespace pelranor.Outlook.UI.Views
{
    using System.Windows.Controls;

    public partial class AddKeyView : UserControl
    {
        public AddKeyView()
        {
            InitializeComponent();
        }
    }
}
