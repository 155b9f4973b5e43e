/*
 * Sends a mail item to the archive backend through the SOAP import proxy and turns the reply into
 * an IEmailArchiveResult. The constructor gets the proxy from the factory for the given service
 * setting. ArchiveEmailMessage maps the item's addresses, direction, date and up to 20 selected
 * attachments onto the fixed-arity import_message call, and awaits that call as a separate task. A
 * blank reply is a success. A non-blank reply or a thrown exception becomes an error text fetched
 * through the localization event. The item's archived message class is set after any call that
 * returns, and cleared when the call throws.
 */
using _prironor.ApplicationExtensions.Events;
using _prironor.ApplicationExtensions.Logging;
using _prironor.OutlookIntegration.ViewModels;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using pelranor.Outlook.Common.Entities;
using pelranor.Outlook.Common.Events;
using pelranor.Outlook.Common.Services;
using pelranor.Outlook.Common.ViewModels;
using pelranor.Outlook.DalbeVik.EmailImportV2;

namespace pelranor.Outlook.DalbeVik
{
  public class EmailArchiveService : IEmailArchiveService
  {
    private PelranorSOAPEmailImportV2HandlerService pelranorWebService;
    private PelranorServiceSetting pelranorServiceSettings;
    private ILogger logger;
    private IEventAggregator eventAggregator;

    /// <summary>
    /// Throws ArgumentNullException for a null factory, settings or logger. The proxy is built once
    /// here, so every call on this instance goes to the URI the settings held at construction.
    /// </summary>
    public EmailArchiveService(IPelranorWebServiceFactory pelranorWebServiceFactory, PelranorServiceSetting pelranorServiceSettings, ILogger logger, IEventAggregator eventAggregator)
    {
      if (pelranorWebServiceFactory == null)
      {
        throw new ArgumentNullException(nameof(pelranorWebServiceFactory));
      }

      if (pelranorServiceSettings == null)
      {
        throw new ArgumentNullException(nameof(pelranorServiceSettings));
      }

      if (logger == null)
      {
        throw new ArgumentNullException(nameof(logger));
      }

      if (logger == null)
      {
        throw new ArgumentNullException(nameof(eventAggregator));
      }

      this.pelranorServiceSettings = pelranorServiceSettings;
      pelranorWebService = pelranorWebServiceFactory.Create(this.pelranorServiceSettings);
      this.logger = logger;
      this.eventAggregator = eventAggregator;
    }

    public async Task<IEmailArchiveResult> ArchiveEmailMessage(IMailItemViewModel mailItem)
    {
      // While the call runs, a client shutdown clears the archived message class. The handler is
      // removed once the import has ended, whatever its outcome.
      Action<object> resetMailItemDelegate = obj => mailItem.ClearArchivedMessageClass();
      this.eventAggregator.GetEvent<OutlookShutdownEvent>().Subscribe(resetMailItemDelegate);

      // Null when the URI has no non-empty customer parameter; the null is passed on to the
      // backend as it is.
      string customer = GetCustomerIdFromServiceUrl(this.pelranorServiceSettings.URI);
      string fixedkey = this.pelranorServiceSettings.Key;
      // For inbound mail, from is the sender and to is the selected receiver; for any other
      // direction the two are swapped.
      string from = mailItem.Direction == MailItemDirection.Inbound ? mailItem.SenderMailAddress : mailItem.SelectedReceiverEmailAddress;
      string to = mailItem.Direction == MailItemDirection.Inbound ? mailItem.SelectedReceiverEmailAddress : mailItem.SenderMailAddress;
      string subject = mailItem.Subject;
      string body = mailItem.BodyAsText;
      // Any direction other than Inbound is sent as "Out".
      string messageDirection = mailItem.Direction == MailItemDirection.Inbound ? "In" : "Out";

      // Fourteen digits, year through second, e.g. 20240105093007 for 5 January 2024 at 09:30:07.
      string messageDate = mailItem.SentDate.ToString("yyyyMMddHHmmss");

      // The proxy takes exactly 20 attachment slots, so unused slots stay default structs whose
      // data, filename and mimetype are all null.
      AttachmentData[] attachments = new AttachmentData[20];
      // Only attachments selected for archiving are sent, in list order, and any after the 20th
      // are left out. Each data array holds the ASCII bytes of the attachment's Base64 text rather
      // than the raw bytes, so a 3-byte attachment becomes 4 bytes.
      AttachmentData[] selectedAttachments = mailItem.Attachments
        .Where(a => a.IsSelectedForArchiving)
        .Select(a => new AttachmentData() { data = new ASCIIEncoding().GetBytes(Convert.ToBase64String(a.AttachmentData)), filename = a.OriginalFileName, mimetype = a.MimeType })
        .Take(20)
        .ToArray();

      // Fills the leading slots. With 2 selected attachments, slots 0 and 1 are set and slots 2 to
      // 19 stay empty.
      for (int i = 0; i < selectedAttachments.Length; i++)
      {
        attachments[i] = selectedAttachments[i];
      }

      string returnValue = string.Empty;

      return await Task.Factory.StartNew<IEmailArchiveResult>(() =>
      {
        IEmailArchiveResult parsedResult;
        try
        {
          // Blocks this task until the backend replies or the proxy's timeout elapses. Slots 0 to
          // 19 map in order to attach1 to attach20.
          returnValue = pelranorWebService.import_message(customer, fixedkey, from, to, subject, body, messageDirection, messageDate,
              attachments[0].data, attachments[0].filename, attachments[0].mimetype,
              attachments[1].data, attachments[1].filename, attachments[1].mimetype,
              attachments[2].data, attachments[2].filename, attachments[2].mimetype,
              attachments[3].data, attachments[3].filename, attachments[3].mimetype,
              attachments[4].data, attachments[4].filename, attachments[4].mimetype,
              attachments[5].data, attachments[5].filename, attachments[5].mimetype,
              attachments[6].data, attachments[6].filename, attachments[6].mimetype,
              attachments[7].data, attachments[7].filename, attachments[7].mimetype,
              attachments[8].data, attachments[8].filename, attachments[8].mimetype,
              attachments[9].data, attachments[9].filename, attachments[9].mimetype,
              attachments[10].data, attachments[10].filename, attachments[10].mimetype,
              attachments[11].data, attachments[11].filename, attachments[11].mimetype,
              attachments[12].data, attachments[12].filename, attachments[12].mimetype,
              attachments[13].data, attachments[13].filename, attachments[13].mimetype,
              attachments[14].data, attachments[14].filename, attachments[14].mimetype,
              attachments[15].data, attachments[15].filename, attachments[15].mimetype,
              attachments[16].data, attachments[16].filename, attachments[16].mimetype,
              attachments[17].data, attachments[17].filename, attachments[17].mimetype,
              attachments[18].data, attachments[18].filename, attachments[18].mimetype,
              attachments[19].data, attachments[19].filename, attachments[19].mimetype
              );
          // Runs whenever the call returns, including when the reply carries an error reference.
          mailItem.SetArchivedMessageClass();

          // A blank reply yields a result with no ErrorMessage, so IsSuccessful is true.
          // ArchiveReference is never set on this path.
          if (string.IsNullOrWhiteSpace(returnValue))
          {
            parsedResult = new EmailArchiveResult();
          }
          else
          {
            // Any other reply is treated as a reference to the message. The error text comes from
            // a subscriber that fills Values during Publish, and ErrorMessage is the first of
            // those values.
            LocalizedStringEventArgs message = new LocalizedStringEventArgs
            {
              Key = "ErrorMsgServiceCannotAssociateEmailError"
            };
            this.eventAggregator.GetEvent<GetLocalizedStringEvent>().Publish(message);

            parsedResult = new EmailArchiveResult()
            {
              ErrorMessage = message.Values.FirstOrDefault(),
              ErrorReference = this.GetCommunicationUrl(this.pelranorServiceSettings.URI, returnValue)
            };
          }
        }
        catch (Exception ex)
        {
          // Only the exception message is logged, together with the service URI.
          this.logger.Log(string.Format("Error communicating with backend service {0}. The exception is {1}", this.pelranorServiceSettings.URI, ex.Message), Category.Exception, Priority.High);

          LocalizedStringEventArgs message = new LocalizedStringEventArgs
          {
            Key = "ErrorMsgServiceCommunicationError"
          };
          this.eventAggregator.GetEvent<GetLocalizedStringEvent>().Publish(message);

          // On failure the class is cleared.
          mailItem.ClearArchivedMessageClass();

          parsedResult = new EmailArchiveResult()
          {
            ErrorMessage = message.Values.FirstOrDefault()
          };
        }

        // Reached after both the reply path and the exception path, so the shutdown handler never
        // outlives the call.
        this.eventAggregator.GetEvent<OutlookShutdownEvent>().Unsubscribe(resetMailItemDelegate);
        return parsedResult;
      });
    }

    /// <summary>
    /// Keeps only the scheme and host (plus a non-default port) of the service URL and appends the
    /// reply. Every "|" is replaced, so a reply of /msg|42 becomes
    /// /msg?Search=1&amp;searchMessageIDs=42 after the host.
    /// </summary>
    private string GetCommunicationUrl(string serviceUrl, string relativeUrl)
    {
      return new Uri(serviceUrl).GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)
          + relativeUrl.Replace("|", "?Search=1&searchMessageIDs=");
    }

    /// <summary>
    /// Matches "customer=" regardless of case, but cuts from the original string. Everything after
    /// the match is returned, so "?customer=abc" gives "abc" and "?customer=abc&amp;x=1" gives
    /// "abc&amp;x=1". Returns null when the parameter is absent or only whitespace follows it.
    /// </summary>
    private string GetCustomerIdFromServiceUrl(string url)
    {
      string customerParameter = "customer=";
      int customerParameterPosition = url.ToLower().IndexOf(customerParameter);
      if (customerParameterPosition >= 0)
      {
        string customerId = url.Substring(customerParameterPosition + customerParameter.Length).Trim();
        if (customerId.Length > 0)
        {
          return customerId;
        }
      }
      return null;
    }
  }
}
