/*
 * Code-behind of the settings view, whose constructor only loads its XAML.
 */
namespace pelranor.Outlook.UI.Views
{
    using System.Windows.Controls;

    public partial class PelranorSettingsView : UserControl
    {
        public PelranorSettingsView()
        {
            InitializeComponent();
        }
    }
}
