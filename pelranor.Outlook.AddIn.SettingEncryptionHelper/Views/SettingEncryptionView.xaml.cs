/*
 * Code-behind for the setting-encryption view; it only loads its XAML, so its behavior comes from
 * markup and bindings.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.Views
{
    using System.Windows.Controls;
    using _prironor.WpfExtensions.ViewModels;

    /// <summary>
    /// Interaction logic for SettingEncryptionView.xaml
    /// </summary>
    public partial class SettingEncryptionView : UserControl
    {
        public SettingEncryptionView()
        {
            InitializeComponent();
        }
    }
}
