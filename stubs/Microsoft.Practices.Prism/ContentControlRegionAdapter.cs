// Stand-in for Prism 5's ContentControl region adapter: the region of a ContentControl is auto-populated,
// shows its active view, and its first view is activated when none is. (WPF: kept apart so that the rest runs without it.)
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Practices.Prism.Regions
{
    internal static class ContentControlRegionAdapter
    {
        public static bool TryCreateRegion(DependencyObject target)
        {
            var control = target as ContentControl;
            var name = RegionManager.GetRegionName(target);
            var manager = FindRegionManager(target);
            if (control == null || name == null || manager == null)
            {
                return false;
            }
            if (manager.Regions.ContainsRegionWithName(name))
            {
                return true;
            }
            var region = new SingleActiveRegion();
            // Content is overwritten even when it is already set or bound. Prism's adapter throws
            // InvalidOperationException for such a ContentControl.
            region.ActiveViews.CollectionChanged += (s, e) => control.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (s, e) =>
            {
                if (!region.ActiveViews.Any() && region.Views.Any())
                {
                    region.Activate(region.Views.First());
                }
            };
            manager.Regions.Add(name, region);
            region.Behaviors.Add(AutoPopulateRegionBehavior.BehaviorKey, new AutoPopulateRegionBehavior());
            if (!region.ActiveViews.Any() && region.Views.Any())
            {
                region.Activate(region.Views.First());
            }
            return true;
        }

        private static IRegionManager FindRegionManager(DependencyObject target)
        {
            for (var current = target; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
            {
                var manager = RegionManager.GetRegionManager(current);
                if (manager != null)
                {
                    return manager;
                }
            }
            return null;
        }
    }
}
