/*
 * Prism pub-sub event type whose payload is a single bool, resolved by type.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace _prironor.OutlookIntegration.Events
{
    public class OutlookOptionsSetDirtyEvent : PubSubEvent<bool>
    {
    }
}
