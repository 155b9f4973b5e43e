/*
 * Registers named popup regions in the Prism region manager. Views added to these regions open in
 * dialog windows. Each overload builds a SingleActiveRegion with a WindowDialogActivationBehavior
 * under the key "DialogActivation" and adds it under the given name. The owner is either a native
 * window handle or a WPF element. WindowDialogActivationBehavior makes a wrapped DialogWindowShell
 * as the dialog window.
 */
using _prironor.WpfExtensions.Behaviors;
using System;
using System.Windows;
using _prironor.OutlookIntegration.Views;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace _prironor.OutlookIntegration.Behaviors
{
    public class RegionDialogBehavior
    {

        public static void RegisterNewPopupRegion(IntPtr owner, string regionName)
        {
            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();

            // If the locator gives back a null region manager, nothing is registered and the call
            // returns without error.
            if (regionManager != null)
            {
                IRegion region = new SingleActiveRegion();
                DialogActivationBehavior behavior = new WindowDialogActivationBehavior();
                // The behavior's owner is set before the region is added, so the region never
                // exists without an owner.
                behavior.OwnerIntPtr = owner;
                region.Behaviors.Add("DialogActivation", behavior);
                regionManager.Regions.Add(regionName, region);
            }
        }

        public static void RegisterNewPopupRegion(DependencyObject owner, string regionName)
        {
            var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();

            if (regionManager != null)
            {
                IRegion region = new SingleActiveRegion();
                DialogActivationBehavior behavior = new WindowDialogActivationBehavior();
                behavior.HostControl = owner;
                region.Behaviors.Add("DialogActivation", behavior);
                regionManager.Regions.Add(regionName, region);
            }
        }

    }

    internal class WindowDialogActivationBehavior : DialogActivationBehavior
    {
        protected override IWindow CreateWindow()
        {
            return new WindowWrapper<DialogWindowShell>();
        }
    }
}
