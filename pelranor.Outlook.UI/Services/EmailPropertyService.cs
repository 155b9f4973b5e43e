/*
 * Resets the message class of the selected Outlook mail items to the plain note class whenever a
 * ResetEmailClassTypeEvent is published with a selected-email handler. Only items in one of the
 * two archive classes are changed. Each changed item is saved and logged with its entry ID. A
 * final log line gives how many items were reset.
 */
namespace pelranor.Outlook.UI.Services
{
  using _prironor.ApplicationExtensions.Logging;
  using Microsoft.Practices.Prism.PubSubEvents;
  using pelranor.Outlook.Common.Events;
  using System.Linq;

  class EmailPropertyService
  {
    private readonly IEventAggregator eventAggregator;
    private readonly ILogger logger;

    public EmailPropertyService(IEventAggregator eventAggregator, ILogger logger)
    {
      this.eventAggregator = eventAggregator;
      this.logger = logger;
      // The subscription uses Prism's default thread option, so the handler runs on the thread
      // that publishes the event.
      this.eventAggregator.GetEvent<ResetEmailClassTypeEvent>().Subscribe(ResetEmailClassType);
    }

    private void ResetEmailClassType(_prironor.OutlookIntegration.Email.ISelectedEmailHandler selectedEmailHandler)
    {
      selectedEmailHandler.GetSelectedEmailItems();
      var successEmails = new System.Collections.Generic.List<Microsoft.Office.Interop.Outlook.MailItem> { };
      foreach (var selectedEmail in selectedEmailHandler.GetSelectedEmailItems())
      {
        // Only the two pelranor archive classes are reset, ignoring case; other message classes
        // are left unchanged.
        if (selectedEmail.MessageClass.Equals("IPM.Note.pelranor.ArchivingProgress", System.StringComparison.InvariantCultureIgnoreCase) || selectedEmail.MessageClass.Equals("IPM.Note.pelranor.Archived", System.StringComparison.InvariantCultureIgnoreCase))
        {
          // The old class is read before it is overwritten so that the log line can report both
          // the old and the new value.
          var oldValue = selectedEmail.MessageClass;
          selectedEmail.MessageClass = "IPM.Note";
          // The item is added to the success list only after Save returns. If Save throws, the
          // loop stops, the exception leaves the handler, and the final count is not logged.
          selectedEmail.Save();
          successEmails.Add(selectedEmail);
          logger.Log(string.Format("Successfully reset message class for email with entryId={0} from {1} to {2}", selectedEmail.EntryID, oldValue, "IPM.Note"), Category.Info, Priority.Low);
        }
      }
      // For example, if five items are selected and two of them are in an archive class, this logs
      // "Successfully reset 2 email message classes".
      logger.Log(string.Format("Successfully reset {0} email message classes", successEmails.Count), Category.Info, Priority.Low);
    }
  }
}
