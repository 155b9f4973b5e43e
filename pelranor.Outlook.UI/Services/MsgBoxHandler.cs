/*
 * Shows messages published on ShowMessageEvent in a message box titled with the module's own title
 * string. A message starting with "#" is treated as a resource key and resolved through the
 * localized-string event first.
 */
using _prironor.ApplicationExtensions.Events;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Linq;
using System.Windows;
using pelranor.Outlook.UI.Resources;

namespace pelranor.Outlook.UI.Services
{
    public class MsgBoxHandler
    {
        private readonly IEventAggregator eventaggregator;

        public MsgBoxHandler(IEventAggregator eventaggregator)
        {
            this.eventaggregator = eventaggregator;
            this.eventaggregator.GetEvent<ShowMessageEvent>()
                                .Subscribe(this.ShowMessage);
        }

        private void ShowMessage(string msg)
        {
            // For example, "#Foo" publishes a request for key "Foo". Every subscriber fills the
            // same args before Publish returns, and the first value found replaces the message.
            if (msg != null && msg.StartsWith("#"))
            {
                var eventArgs = new LocalizedStringEventArgs { Key = msg.Substring(1) };
                this.eventaggregator.GetEvent<GetLocalizedStringEvent>().Publish(eventArgs);
                // If no subscriber supplied a value, msg becomes null and the check below shows
                // nothing.
                msg = eventArgs.Values.FirstOrDefault();
            }

            // Blank messages, including unresolved keys, are dropped silently instead of showing
            // an empty box.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                MessageBox.Show(msg, ModuleStrings.MsgBoxTitle);
            }
        }

    }
}
