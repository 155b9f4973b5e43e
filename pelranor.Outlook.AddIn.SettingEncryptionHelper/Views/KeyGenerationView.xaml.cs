/*
 * Code-behind for the key-generation view; it only loads its XAML, so its behavior comes from
 * markup and bindings.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.Views
{
    using System.Windows.Controls;
    using _prironor.WpfExtensions.ViewModels;
    using Resources;

    /// <summary>
    /// Interaction logic for KeyGenerationView.xaml
    /// </summary>
    public partial class KeyGenerationView : UserControl
    {
        public KeyGenerationView()
        {
            InitializeComponent();
        }
    }
}
