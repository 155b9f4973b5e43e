/*
 * Code-behind for the main view; the constructor only loads the XAML, leaving content and behavior
 * to markup and bindings.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper.Views
{
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using _prironor.WpfExtensions.ViewModels;
    using Resources;

    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
