using System;
using System.Collections.Generic;
using System.Linq;
using _prironor.OutlookIntegration.Views;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Unity;
using pelranor.Outlook.Common.Events;
using pelranor.Outlook.Common.ViewModels;
using pelranor.Outlook.UI.Resources;
using Office = Microsoft.Office.Core;

namespace pelranor.Outlook.AddIn
{
    /// <summary>
    /// The add-in as Outlook loads it: starts the WPF thread with the bootstrapper, hands Outlook the
    /// ribbon and the options page, and tells the modules when Outlook shuts it down.
    /// </summary>
    public partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        private App app;

        private OutlookRibbon ribbon;

        private Explorer explorer;

        public ThisAddIn(Application application)
        {
            this.Application = application;
            this.Startup += this.ThisAddIn_Startup;
            this.Shutdown += this.ThisAddIn_Shutdown;
        }

        internal Application Application { get; }

        /// <summary>
        /// Outlook asks for the ribbon before it raises Startup, so whichever comes first starts the
        /// bootstrapping.
        /// </summary>
        private App StartedApp => this.app ?? (this.app = App.InitializeBootstrapping());

        protected override void Initialize()
        {
            Globals.ThisAddIn = this;
        }

        protected override Office.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return this.ribbon = new OutlookRibbon(this.StartedApp.Bootstrapper.Container.Resolve<IShellViewModel>());
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            this.StartedApp.Bootstrapper.InitOutlookShells(this.Application);
            this.Application.OptionsPagesAdd += this.Application_OptionsPagesAdd;

            // Office asks the ribbon's callbacks again only after an invalidate; the explorer is kept
            // so that its event stays hooked.
            this.explorer = this.Application.ActiveWindow() as Explorer;
            if (this.explorer != null)
            {
                this.explorer.SelectionChange += () => this.ribbon?.RefreshRibbon();
            }
        }

        private void Application_OptionsPagesAdd(PropertyPages pages)
        {
            // InitOutlookShells registered the host, with the options shell in it, as an instance.
            pages.Add(this.app.Bootstrapper.Container.Resolve<OptionPageHost>(), ModuleStrings.PropertyPageTitle);
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            this.app.Bootstrapper.Container.Resolve<IEventAggregator>().GetEvent<OutlookShutdownEvent>().Publish(null);

            // The App runs until it is shut down; then its thread ends.
            this.app.Dispatcher.Invoke(() => this.app.Shutdown());
        }

        /// <summary>
        /// The form regions for the mail the window shows: the one registered for its message class.
        /// </summary>
        internal FormRegionCollectionBase GetFormRegions(object window, Type collectionType)
        {
            var mail = window is Inspector inspector ? inspector.CurrentItem as MailItem : (window as Explorer)?.Selection.OfType<MailItem>().FirstOrDefault();
            var formRegions = new List<IFormRegion>();
            if (mail?.MessageClass == pelranorEmailArchivedFormRegion.MessageClass)
            {
                formRegions.Add(new pelranorEmailArchivedFormRegion());
            }
            else if (mail?.MessageClass == pelranorEmailArchivingProgressFormRegion.MessageClass)
            {
                formRegions.Add(new pelranorEmailArchivingProgressFormRegion());
            }

            return (FormRegionCollectionBase)Activator.CreateInstance(collectionType, formRegions);
        }
    }

    internal static partial class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
