/*
 * Code-behind for the window that popup-region dialogs open in. The event-aggregator constructor
 * asks subscribers for a localized "WindowTitle" string and uses it as the title. The
 * parameterless constructor keeps the title from the XAML.
 */
using _prironor.ApplicationExtensions.Events;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Linq;
using System.Windows.Controls;

namespace _prironor.OutlookIntegration.Views
{
    /// <summary>
    /// Interaction logic for DialogWindowShell.xaml
    /// </summary>
    public partial class DialogWindowShell
    {
        #region Constructor(s)

        public DialogWindowShell(IEventAggregator eventAggregator)
        {
            this.InitializeComponent();

            if (eventAggregator != null)
            {
                var args = new LocalizedStringEventArgs { Key = "WindowTitle" };

                eventAggregator
                    .GetEvent<GetLocalizedStringEvent>()
                    .Publish(args);

                // Only values added to args while Publish runs are seen. The first value is used,
                // and a blank value keeps the XAML title.
                var title = args.Values.FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(title))
                {
                    this.Title = title;
                }
            }
        }

        public DialogWindowShell()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
