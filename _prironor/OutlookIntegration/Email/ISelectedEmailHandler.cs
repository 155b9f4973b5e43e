/*
 * Contract that reports whether mail items are selected and returns them as Outlook MailItem
 * objects.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace _prironor.OutlookIntegration.Email
{
    public interface ISelectedEmailHandler
    {
        bool HasEmailItemsSelected();

        IEnumerable<MailItem> GetSelectedEmailItems();
    }
}
