/*
 * Collects the Outlook mail items that a ribbon command acts on, using the ribbon control's
 * Context. An explorer context yields the mail items in its selection. An inspector context yields
 * its open item if that item is a mail item. A Selection context yields its mail items. Items of
 * other kinds are dropped by the as-casts.
 */
using Microsoft.Office.Core;
using System.Collections.Generic;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace _prironor.OutlookIntegration.Email
{
    internal class SelectedEmailHandler : ISelectedEmailHandler
    {
        private IRibbonControl ribbon;

        public SelectedEmailHandler(IRibbonControl ribbon)
        {
            this.ribbon = ribbon;
        }

        /// <summary>
        /// The sequence is deferred, so Context is read only when enumeration starts. A context
        /// that matches none of the three types yields an empty sequence.
        /// </summary>
        public IEnumerable<Outlook.MailItem> GetSelectedEmailItems()
        {
            var context = this.ribbon.Context;
            if (context is Outlook.Explorer)
            {
                var selection = (context as Outlook.Explorer).Selection;

                foreach (var sel in selection)
                {
                    var mailItem = sel as Outlook.MailItem;
                    if (mailItem != null)
                        yield return mailItem;
                }
            }

            if (context is Outlook.Inspector)
            {
                var mailItem = (context as Outlook.Inspector).CurrentItem as Outlook.MailItem;
                if (mailItem != null)
                    yield return mailItem;
            }

            if (context is Outlook.Selection)
            {
                var selection = context as Outlook.Selection;
                foreach (var sel in selection)
                {
                    var mailItem = sel as Outlook.MailItem;
                    if (mailItem != null)
                        yield return mailItem;
                }
            }
        }

        public bool HasEmailItemsSelected()
        {
            // Any stops at the first mail item, so a large selection is not scanned in full.
            return GetSelectedEmailItems().Any();
        }
    }
}
