/*
 * Prism pub-sub event type with an untyped object payload, resolved by type.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace _prironor.OutlookIntegration.Events
{
    public class OutlookOptionsApplyEvent : PubSubEvent<object>
    {
    }
}
