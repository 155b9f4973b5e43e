/*
 * Opens the email archive dialog for the selected emails, either as a full wizard or as a
 * fast-track run, and closes it again, all in response to aggregator events. Each request creates
 * a child container that holds the selected-email handler, so the ArchiveEmailsDialogViewModel
 * resolved from it receives that handler. A dialog is a view model added to and activated in the
 * dialog main region on the UI dispatcher; ShowDialogEvent lets any publisher show a view model
 * the same way. Any failure to resolve or show a dialog is logged and reported by publishing a
 * resource key on ShowMessageEvent.
 */
namespace pelranor.Outlook.UI.Services
{
  using _prironor.ApplicationExtensions.DependencyInjection;
  using _prironor.ApplicationExtensions.Events;
  using _prironor.OutlookIntegration.Email;
  using _prironor.OutlookIntegration.Region;
  using _prironor.ApplicationExtensions.Logging;
  using Microsoft.Practices.Prism.PubSubEvents;
  using Microsoft.Practices.Prism.Regions;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using pelranor.Outlook.Common.Events;
  using pelranor.Outlook.UI.ViewModels;
  using _prironor.WpfExtensions.ViewModels;

  class ExportEmailDialogService
  {
    private readonly IEventAggregator eventAggregator;
    private readonly IRegionManager regionManager;
    private readonly IDependencyContainer container;
    private readonly ILogger logger;

    public ExportEmailDialogService(IEventAggregator eventAggregator, IRegionManager regionManager, IDependencyContainer container, ILogger logger)
    {
      this.eventAggregator = eventAggregator;
      this.regionManager = regionManager;
      this.container = container;
      this.logger = logger;

      // The wizard uses Prism's default thread option, which runs the handler on the publisher's
      // thread.
      this.eventAggregator.GetEvent<ExportEmailWizardEvent>().Subscribe(this.OpenExportDialog);

      // The fast track runs on the publisher's thread. ShowDialogWindow switches to the UI
      // dispatcher on its own, so this handler does not need to.
      this.eventAggregator.GetEvent<ExportEmailFastTrackEvent>().Subscribe(this.ExportFastTrack, ThreadOption.PublisherThread);

      this.eventAggregator.GetEvent<ExportEmailDialogCloseEvent>().Subscribe(this.CloseExportDialog);
      this.eventAggregator.GetEvent<ShowDialogEvent>().Subscribe(ShowDialogWindow, ThreadOption.PublisherThread);
    }

    private void ExportFastTrack(ISelectedEmailHandler selectedEmailHandler)
    {
      try
      {
        // The handler is registered in a new child container rather than the shared one, so the
        // view model resolved from it receives this request's handler.
        var childContainer = this.container.CreateChildContainer();
        childContainer.RegisterInstance<ISelectedEmailHandler>(selectedEmailHandler, null);
        var vm = childContainer.TryResolve<ArchiveEmailsDialogViewModel>();

        if (vm != null)
        {
          // When the archive command cannot run, the full dialog is shown instead, so the user is
          // not left without any response.
          if (vm.ArchiveMailItemCommand.CanExecute(null))
          {
            // Execute makes the process view model before its run starts; ArchiveProcessFinished
            // is subscribed as soon as it is set, so a run that finishes during Execute is seen.
            vm.PropertyChanged += (sender, e) =>
            {
              // Only a change to ArchiveProcessViewModel matters here; changes to any other
              // property are ignored.
              if (e.PropertyName != nameof(vm.ArchiveProcessViewModel))
              {
                return;
              }

              // A new finish handler is attached each time the process view model is set. Only an
              // unsuccessful run publishes ShowDialogEvent to show the process view; a successful
              // fast-track run shows nothing.
              vm.ArchiveProcessViewModel.ArchiveProcessFinished += (s, args) =>
              {
                if (!vm.ArchiveProcessViewModel.Successful)
                {
                  this.eventAggregator.GetEvent<ShowDialogEvent>().Publish(vm.ArchiveProcessViewModel);
                }
              };
            };

            vm.ArchiveMailItemCommand.Execute(null);
          }
          else
          {
            this.ShowDialogWindow(vm);
          }
        }
        else
        {
          // Thrown only to reach the catch below, which logs it and shows the error message.
          throw new ArgumentNullException(nameof(ArchiveEmailsDialogViewModel));
        }
      }
      catch (Exception ex)
      {
        this.logger.Log($"An error occured during fast track email export. Exception: {ex.Message}", Category.Exception, Priority.High);
        this.eventAggregator.GetEvent<ShowMessageEvent>().Publish("#CannotShowExportDialogError");
      }
    }

    private void ShowDialogWindow(BaseViewModel vm)
    {
      // Invoke is synchronous, so the region is updated on the UI thread before this method
      // returns, even when the caller is on another thread.
      Application.Current.Dispatcher.Invoke(() =>
      {
        this.regionManager.AddToRegion(RegionNames.DialogMainRegion, vm);
        // The view model must be added before it is activated; activating a view the region does
        // not hold fails.
        this.regionManager.Regions[RegionNames.DialogMainRegion].Activate(vm);
      });
    }

    private void CloseExportDialog(object obj)
    {
      IRegion dialogRegion = this.regionManager.Regions[RegionNames.DialogMainRegion];

      // Every active dialog is deactivated, not only the one being closed.
      foreach (object content in dialogRegion.ActiveViews)
      {
        dialogRegion.Deactivate(content);
      }

      // The closed object is removed directly when it is itself in the region. Otherwise, for an
      // archive dialog view model, its process view model is removed instead. This covers a failed
      // fast-track run, where only the process view was added.
      if (dialogRegion.Views.Contains(obj))
      {
        dialogRegion.Remove(obj);
      }
      else
      {
        var archiveViewModel = obj as ArchiveEmailsDialogViewModel;
        if (archiveViewModel != null && dialogRegion.Views.Contains(archiveViewModel.ArchiveProcessViewModel))
        {
          dialogRegion.Remove(archiveViewModel.ArchiveProcessViewModel);
        }
      }
    }

    /// <summary>
    /// This follows the same child-container resolution as the fast track, but always shows the
    /// dialog without trying to run the archive command.
    /// </summary>
    private void OpenExportDialog(ISelectedEmailHandler selectedEmailHandler)
    {
      try
      {
        var childContainer = this.container.CreateChildContainer();
        childContainer.RegisterInstance<ISelectedEmailHandler>(selectedEmailHandler, null);
        var archiveEmailsDialogViewModel = childContainer.TryResolve<ArchiveEmailsDialogViewModel>();

        if (archiveEmailsDialogViewModel != null)
        {
          this.ShowDialogWindow(archiveEmailsDialogViewModel);
        }
        else
        {
          // A null resolution is turned into an exception so that it gets the same log entry and
          // user message as any other failure.
          throw new ArgumentNullException("vm");
        }
      }
      catch (Exception ex)
      {
        this.logger.Log($"An error occured when opening email export dialog. Exception: {ex.Message}", Category.Exception, Priority.High);
        // The '#'-prefixed string is a resource key, not display text.
        this.eventAggregator.GetEvent<ShowMessageEvent>().Publish("#CannotShowExportDialogError");
      }
    }
  }
}
