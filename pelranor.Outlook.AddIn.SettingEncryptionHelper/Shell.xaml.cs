/*
 * Code-behind for the main MetroWindow. The constructor only loads the XAML layout, so all content
 * and behavior come from markup and bindings.
 */
namespace pelranor.Outlook.AddIn.SettingEncryptionHelper
{
    using System.Windows;
    using System.Windows.Controls;
    using MahApps.Metro.Controls;
    using pelranor.Outlook.AddIn.SettingEncryptionHelper.Resources;

    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : MetroWindow
    {
        public Shell()
        {
            InitializeComponent();
        }
    }

}
