/*
 * Every callback gets its answer from the injected services and the selection handler it is
 * passed, and keeps no state between calls, so each enabled state or image reflects the selection
 * at the moment the host asks. Labels and bitmaps come from the resource service by key. The
 * export buttons need a non-empty selection and a settings location that the settings provider
 * factory accepts. In-progress and archived mails are recognised by their message class, compared
 * with InvariantCultureIgnoreCase in every check here. Export and reset clicks publish events
 * whose payload is the selection handler itself.
 */
namespace pelranor.Outlook.UI.ViewModels
{
    using System;
    using System.Drawing;
    using System.Linq;
    using _prironor.OutlookIntegration.Email;
    using _prironor.WpfExtensions.ViewModels;
    using Microsoft.Office.Interop.Outlook;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Office = Microsoft.Office.Core;
    using pelranor.Outlook.Common.Config;
    using pelranor.Outlook.Common.Events;
    using pelranor.Outlook.Common.Services;
    using pelranor.Outlook.Common.Settings;
    using pelranor.Outlook.Common.ViewModels;
    using pelranor.Outlook.UI.Validations;

    /// <summary>
    /// Provides the ribbon and context-menu callbacks: labels, images, enabled states and
    /// publishing of the export and reset events.
    /// </summary>
    internal class ShellViewModel : IShellViewModel
    {
        private IEventAggregator eventAggregator;

        private IGetResourceService resourceService;

        private IValidateSettingsLocation validateSettingsLocation;

        private IPelranorOutlookConfig pelranorOutlookConfig;

        private _prironor.ApplicationExtensions.Logging.ILogger logger;

        private ISettingsProviderFactory settingsProviderFactory;

        public ShellViewModel(IEventAggregator aggregator, IGetResourceService resourceService, IValidateSettingsLocation validateSettingsLocation, IPelranorOutlookConfig pelranorOutlookConfig, _prironor.ApplicationExtensions.Logging.ILogger logger, ISettingsProviderFactory settingsProviderFactory)
        {
            // The constructor only stores the services and calls none of them, so building this
            // object never evaluates settings or touches resources.
            this.eventAggregator = aggregator;
            this.resourceService = resourceService;
            this.validateSettingsLocation = validateSettingsLocation;
            this.pelranorOutlookConfig = pelranorOutlookConfig;
            this.logger = logger;
            this.settingsProviderFactory = settingsProviderFactory;
        }

        /// <summary>
        /// An empty selection publishes nothing.
        /// </summary>
        public void ExportEmailWizard(ISelectedEmailHandler selectedEmailHandler)
        {
            if (selectedEmailHandler.HasEmailItemsSelected())
            {
                // Subscribers receive the handler rather than a list built here, so they read the
                // selected items through it themselves.
                this.eventAggregator.GetEvent<ExportEmailWizardEvent>().Publish(selectedEmailHandler);
            }
        }

        public void ExportEmailFastTrack(ISelectedEmailHandler selectedEmailHandler)
        {
            if (selectedEmailHandler.HasEmailItemsSelected())
            {
                // This is the same as the wizard path except for the event type, so subscribers
                // tell the two export modes apart only by which event they receive.
                this.eventAggregator.GetEvent<ExportEmailFastTrackEvent>().Publish(selectedEmailHandler);
            }
        }

        /// <summary>
        /// Disabled while any selected mail is still uploading, to prevent a second archive of the
        /// same mail.
        /// </summary>
        public bool ListExportButtonEnabled(ISelectedEmailHandler selectedEmailHandler)
        {
            if (selectedEmailHandler.HasEmailItemsSelected())
            {
                // The in-progress check runs before the settings check. With three mails selected
                // and one marked as in progress, the method returns false without calling the
                // settings provider factory.
                if (!selectedEmailHandler.GetSelectedEmailItems().Any(m => m.MessageClass.Equals("IPM.Note.pelranor.ArchivingProgress", StringComparison.InvariantCultureIgnoreCase)))
                {
                    return this.IsSettingValid();
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike the list button, this one does not check the in-progress marker.
        /// </summary>
        public bool ItemExportButtonEnabled(ISelectedEmailHandler selectedEmailHandler)
        {
            // The && short-circuits, so an empty selection returns false without evaluating the
            // settings location.
            return selectedEmailHandler.HasEmailItemsSelected() && this.IsSettingValid();
        }

        /// <summary>
        /// Does the Settings validation
        /// </summary>
        private bool IsSettingValid()
        {
            // No result is cached: each enable-state callback repeats both the location evaluation
            // and the provider check.
            var settingsLocation = this.settingsProviderFactory.EvaluateSettingsLocation();
            return this.settingsProviderFactory.CanInitializeProvider(settingsLocation);
        }

        public string GetExportButtonWizardLabel(Office.IRibbonControl control)
        {
            return this.resourceService.GetString("pelranorRibbonEmailExportWizardLabel");
        }

        public string GetExportButtonFastTrackLabel(Office.IRibbonControl control)
        {
            return this.resourceService.GetString("pelranorRibbonEmailExportFastTrackLabel");
        }

        public string GetGroupLabel(Office.IRibbonControl control)
        {
            return this.resourceService.GetString("pelranorRibbonGroupLabel");
        }

        public string GetContextMenuButtonWizardLabel(Office.IRibbonControl control)
        {
            return this.resourceService.GetString("pelranorRibbonContextMenuButtonWizardLabel");
        }

        public string GetContextMenuButtonFastTrackLabel(Office.IRibbonControl control)
        {
            return this.resourceService.GetString("pelranorRibbonContextMenuButtonFastTrackLabel");
        }

        /// <summary>
        /// The uploading icon is shown if even one selected mail is still in progress.
        /// </summary>
        public Bitmap GetExportMailWizardImage(ISelectedEmailHandler selectedEmailHandler)
        {
            // The loop returns at the first in-progress mail. An empty selection skips the loop
            // and gives the logo, because HasEmailItemsSelected is not consulted here.
            foreach (var mailItem in selectedEmailHandler.GetSelectedEmailItems())
            {
                if (mailItem.MessageClass.Equals("IPM.Note.pelranor.ArchivingProgress", StringComparison.InvariantCultureIgnoreCase))
                {
                    return this.resourceService.GetBitmap("uploading");
                }
            }

            return this.resourceService.GetBitmap("pelranor_logo");
        }

        public Bitmap GetExportMailFastTrackImage(ISelectedEmailHandler selectedEmailHandler)
        {
            // This uses the same rule and keys as the wizard image, so a change to the marker
            // class or bitmap names has to be made in both methods.
            foreach (var mailItem in selectedEmailHandler.GetSelectedEmailItems())
            {
                if (mailItem.MessageClass.Equals("IPM.Note.pelranor.ArchivingProgress", StringComparison.InvariantCultureIgnoreCase))
                {
                    return this.resourceService.GetBitmap("uploading");
                }
            }

            return this.resourceService.GetBitmap("pelranor_logo");
        }

        public void ResetEmail(ISelectedEmailHandler selectedEmailHandler)
        {
            if (selectedEmailHandler.HasEmailItemsSelected())
            {
                // Only an empty selection is filtered out here. Whether any selected mail actually
                // carries a custom class is left to ResetEmailButtonEnabled.
                this.eventAggregator.GetEvent<ResetEmailClassTypeEvent>().Publish(selectedEmailHandler);
            }
        }

        /// <summary>
        /// Enabled only when at least one selected mail has one of the two custom classes; case is
        /// ignored.
        /// </summary>
        public bool ResetEmailButtonEnabled(ISelectedEmailHandler selectedEmailHandler)
        {
            if (selectedEmailHandler.HasEmailItemsSelected())
            {
                // Any stops at the first match. With one archived mail and one plain note
                // selected, the result is true.
                return selectedEmailHandler.GetSelectedEmailItems().Any(
                    m => m.MessageClass.Equals("IPM.Note.pelranor.ArchivingProgress", StringComparison.InvariantCultureIgnoreCase)
                    || m.MessageClass.Equals("IPM.Note.pelranor.Archived", StringComparison.InvariantCultureIgnoreCase));
            }

            return false;
        }

        public bool IsAdminModeEnabled(ISelectedEmailHandler selectedEmailHandler)
        {
            // The selection handler is ignored; the value comes from the configuration alone.
            return this.pelranorOutlookConfig.IsAdminMode;
        }

        public string GetAdminToolContextMenuButtonLabel(Office.IRibbonControl control)
        {
            return this.resourceService.GetString("pelranorRibbonContextMenuButtonAdminTool");
        }

        public string GetResetEmailButtonLabel(Office.IRibbonControl control)
        {
            return this.resourceService.GetString("pelranorRibbonContextMenuButtonResetEmail");
        }

        public Bitmap GetResetEmailImage(ISelectedEmailHandler selectedEmailHandler)
        {
            // The selection is not inspected, so the reset image is the logo whatever the selected
            // mails' classes.
            return this.resourceService.GetBitmap("pelranor_logo");
        }
    }
}
