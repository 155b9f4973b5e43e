using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using _prironor.OutlookIntegration.Events;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Practices.Prism.PubSubEvents;

namespace _prironor.OutlookIntegration.Views
{
    /// <summary>
    /// The property page that Outlook's options dialog shows; its WpfElementHost hosts the WPF shell.
    /// Dirty follows OutlookOptionsSetDirtyEvent and is told to the page's site; Apply publishes
    /// OutlookOptionsApplyEvent.
    /// </summary>
    public class OptionPageHost : UserControl, PropertyPage
    {
        private readonly IEventAggregator eventAggregator;

        private PropertyPageSite propertyPageSite;

        private bool dirty;

        public OptionPageHost(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            this.WpfElementHost = new ElementHost { Dock = DockStyle.Fill };
            this.Controls.Add(this.WpfElementHost);
            this.eventAggregator.GetEvent<OutlookOptionsSetDirtyEvent>().Subscribe(this.SetDirty);
        }

        public ElementHost WpfElementHost { get; }

        public bool Dirty => this.dirty;

        public void GetPageInfo(ref string HelpFile, ref int HelpContext)
        {
        }

        public void Apply()
        {
            this.eventAggregator.GetEvent<OutlookOptionsApplyEvent>().Publish(null);
            this.SetDirty(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Outlook is the page's OLE client site, and that site is the PropertyPageSite.
            var oleObjectType = typeof(Control).Assembly.GetType("System.Windows.Forms.UnsafeNativeMethods")?.GetNestedType("IOleObject");
            this.propertyPageSite = oleObjectType?.GetMethod("GetClientSite")?.Invoke(this, null) as PropertyPageSite;
        }

        private void SetDirty(bool isDirty)
        {
            if (this.dirty != isDirty)
            {
                this.dirty = isDirty;
                this.propertyPageSite?.OnStatusChange();
            }
        }
    }
}
