/*
 * Shows and hides the setup dialog in the shared dialog region in reaction to two events. An open
 * request resolves the view model and, when it reports setup is needed, adds and activates it; a
 * close request deactivates what is active in the region and removes the object the event carries,
 * so that object should be the view model that was added.
 */
namespace pelranor.Outlook.UI.Services
{
  using _prironor.ApplicationExtensions.DependencyInjection;
  using _prironor.OutlookIntegration.Region;
  using Microsoft.Practices.Prism.Regions;
  using Microsoft.Practices.Prism.PubSubEvents;
  using pelranor.Outlook.UI.ViewModels;
  using pelranor.Outlook.Common.Events;

  class SetupDialogService
  {
    private readonly IEventAggregator eventAggregator;
    private readonly IRegionManager regionManager;
    private readonly IDependencyContainer container;

    public SetupDialogService(IEventAggregator eventAggregator, IRegionManager regionManager, IDependencyContainer container)
    {
      this.eventAggregator = eventAggregator;
      this.regionManager = regionManager;
      this.container = container;

      this.eventAggregator.GetEvent<SetupDialogEvent>().Subscribe(this.OpenSetupDialog);
      this.eventAggregator.GetEvent<SetupDialogCloseEvent>().Subscribe(this.CloseSetupDialog);
    }

    /// <summary>
    /// Every active view is deactivated first, then only the given view is removed.
    /// </summary>
    private void CloseSetupDialog(object obj)
    {
      IRegion dialogRegion = this.regionManager.Regions[RegionNames.DialogMainRegion];

      // The export dialogs use the same region, so their active views are deactivated here as
      // well, though they stay in it.
      foreach (object content in dialogRegion.ActiveViews)
      {
        dialogRegion.Deactivate(content);
      }

      dialogRegion.Remove(obj);
    }

    private void OpenSetupDialog(object obj)
    {
      // A failed resolve or a view model reporting no need to show it leaves the region unchanged.
      var setupDialogViewModel = this.container.TryResolve<SetupDialogViewModel>();

      if (setupDialogViewModel != null && setupDialogViewModel.ShouldShowSetupDialog())
      {
        // Adding comes first because the region can activate only a view it already holds.
        this.regionManager.AddToRegion(RegionNames.DialogMainRegion, setupDialogViewModel);
        this.regionManager.Regions[RegionNames.DialogMainRegion].Activate(setupDialogViewModel);
      }
    }
  }
}
