using System.Drawing;
using Microsoft.Practices.Prism.PubSubEvents;

namespace pelranor.Outlook.UI.Events
{
    /// <summary>
    /// Asks this module's resources for the button image named by Key.
    /// </summary>
    public class GetButtonImageEvent : PubSubEvent<ButtonImageEventArgs>
    {
    }

    public class ButtonImageEventArgs
    {
        public string Key { get; set; }

        public Bitmap Value { get; private set; }

        public void SetImageValue(Bitmap value)
        {
            this.Value = value;
        }
    }
}
