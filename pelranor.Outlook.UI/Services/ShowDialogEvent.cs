/*
 * A Prism event that carries a view model to be shown in the dialog region.
 */
namespace pelranor.Outlook.UI.Services
{
  using Microsoft.Practices.Prism.PubSubEvents;
  using _prironor.WpfExtensions.ViewModels;

  public class ShowDialogEvent : PubSubEvent<BaseViewModel>
  {
  }
}
