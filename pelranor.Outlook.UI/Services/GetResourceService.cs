/*
 * Turns resource keys into localized strings and button bitmaps without holding any resources
 * itself: each call publishes a request event whose argument carries the key, then reads the
 * answer that subscribers wrote into that same argument. Only subscribers that fill it before
 * Publish returns are seen.
 */
namespace pelranor.Outlook.UI.Services
{
  using System;
  using System.Drawing;
  using System.Linq;
  using _prironor.ApplicationExtensions.Events;
  using Microsoft.Practices.Prism.PubSubEvents;
  using pelranor.Outlook.Common.Services;
  using pelranor.Outlook.UI.Events;

  class GetResourceService : IGetResourceService
  {
    private readonly IEventAggregator eventAggregator;

    public GetResourceService(IEventAggregator eventAggregator)
    {
      this.eventAggregator = eventAggregator;
    }

    public string GetString(string resourceName)
    {
      // Null, empty or whitespace keys throw ArgumentNullException before anything is published.
      if (string.IsNullOrWhiteSpace(resourceName))
      {
        throw new ArgumentNullException(nameof(resourceName));
      }

      // Subscribers fill Values; the first one wins, and null is returned when nobody answers.
      var localizedStringEventArgs = new LocalizedStringEventArgs { Key = resourceName };

      this.eventAggregator.GetEvent<GetLocalizedStringEvent>().Publish(localizedStringEventArgs);

      return localizedStringEventArgs.Values.FirstOrDefault();
    }

    public Bitmap GetBitmap(string resourceName)
    {
      if (string.IsNullOrWhiteSpace(resourceName))
      {
        throw new ArgumentNullException(nameof(resourceName));
      }

      // A new argument object per call keeps an answer for one key out of any other request.
      var eventArguments = new ButtonImageEventArgs { Key = resourceName };

      // Value stays null if no subscriber supplies the image.
      this.eventAggregator.GetEvent<GetButtonImageEvent>().Publish(eventArguments);

      return eventArguments.Value;
    }
  }
}
