/*
 * Answers localized-string and button-image requests from this module's resources. The constructor
 * subscribes both handlers to the event aggregator, and each publisher then reads results back
 * from the args it passed. A handler fills the args only when a usable resource exists, so a
 * missing key leaves them untouched.
 */
using _prironor.ApplicationExtensions.Events;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Drawing;
using pelranor.Outlook.UI.Events;
using pelranor.Outlook.UI.Resources;

namespace pelranor.Outlook.UI.Modularity
{
    public class ModuleStringsHandler
    {
        public ModuleStringsHandler(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<GetLocalizedStringEvent>().Subscribe(GetLocalizedString);
            eventAggregator.GetEvent<GetButtonImageEvent>().Subscribe(this.GetImage);
        }

        private void GetImage(ButtonImageEventArgs args)
        {
            var obj = ModuleStrings.ResourceManager.GetObject(args.Key);
            // Only a Bitmap resource is returned. A missing key or any other resource type adds
            // nothing to the args.
            if (obj is Bitmap)
            {
                args.SetImageValue(obj as Bitmap);
            }
        }

        private void GetLocalizedString(LocalizedStringEventArgs args)
        {
            var value = ModuleStrings.ResourceManager.GetString(args.Key);
            // Missing or whitespace-only strings are skipped, so the requester's Values stay empty
            // for that key.
            if (!string.IsNullOrWhiteSpace(value))
            {
                args.AddStringValue(value);
            }
        }
    }
}
