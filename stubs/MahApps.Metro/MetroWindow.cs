// Stand-in for MahApps.Metro's MetroWindow: a plain WPF window (the Metro look is not rebuilt).
namespace MahApps.Metro.Controls
{
    public class MetroWindow : System.Windows.Window
    {
    }
}
