using _prironor.OutlookIntegration.Email;
using Microsoft.Practices.Prism.PubSubEvents;

namespace pelranor.Outlook.Common.Events
{
    /// <summary>
    /// Asks for the archive dialog for the selected e-mails.
    /// </summary>
    public class ExportEmailWizardEvent : ExportEmailEvent
    {
    }

    /// <summary>
    /// Asks for the selected e-mails to be archived at once, without the dialog.
    /// </summary>
    public class ExportEmailFastTrackEvent : ExportEmailEvent
    {
    }

    /// <summary>
    /// Puts the selected e-mails back to the plain message class.
    /// </summary>
    public class ResetEmailClassTypeEvent : PubSubEvent<ISelectedEmailHandler>
    {
    }

    /// <summary>
    /// Carries the archive dialog view model that asks to be closed.
    /// </summary>
    public class ExportEmailDialogCloseEvent : PubSubEvent<object>
    {
    }

    public class SetupDialogEvent : PubSubEvent<object>
    {
    }

    public class SetupDialogCloseEvent : PubSubEvent<object>
    {
    }

    /// <summary>
    /// Carries the view model that changed the settings.
    /// </summary>
    public class SettingsChangedEvent : PubSubEvent<object>
    {
    }

    public class OutlookShutdownEvent : PubSubEvent<object>
    {
    }
}
