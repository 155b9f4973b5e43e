/*
 * Declares a Prism pub/sub event whose payload is an ISelectedEmailHandler.
 */
using _prironor.OutlookIntegration.Email;
using Microsoft.Practices.Prism.PubSubEvents;

namespace pelranor.Outlook.Common.Events
{
    public class ExportEmailEvent : PubSubEvent<ISelectedEmailHandler>
    {
    }
}
