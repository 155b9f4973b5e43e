namespace _prironor.OutlookIntegration.Views
{
    /// <summary>
    /// The WPF content of the options page: holds the region OptionsMainRegion.
    /// </summary>
    public partial class OptionPageShell
    {
        public OptionPageShell()
        {
            this.InitializeComponent();
        }
    }
}
