using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;

namespace _prironor.ApplicationExtensions.Events
{
    /// <summary>
    /// Asks the subscribers for the localized string of Key; each adds what it has to Values.
    /// </summary>
    public class GetLocalizedStringEvent : PubSubEvent<LocalizedStringEventArgs>
    {
    }

    public class LocalizedStringEventArgs
    {
        private readonly List<string> values = new List<string>();

        public string Key { get; set; }

        public IEnumerable<string> Values => this.values;

        public void AddStringValue(string value)
        {
            this.values.Add(value);
        }
    }

    /// <summary>
    /// Carries a message for the user; a leading "#" marks a key of the localized strings.
    /// </summary>
    public class ShowMessageEvent : PubSubEvent<string>
    {
    }
}
