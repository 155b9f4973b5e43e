// Stand-in for Prism 5's regions (Microsoft.Practices.Prism.Regions): named regions in a region manager,
// single-active regions, behaviours attached to their region, views registered with a region by name, and
// the RegionName attached property with UpdateRegions creating the region of a ContentControl. As in Prism,
// only a region that an adapter creates is filled with the views registered for its name (auto-populate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]

namespace Microsoft.Practices.Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        /// <summary>
        /// The region can be set after Attach, and Attach runs with a null region, with no checks.
        /// Prism's RegionBehavior throws InvalidOperationException in both cases.
        /// </summary>
        public IRegion Region { get; set; }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            this.IsAttached = true;
            this.OnAttach();
        }

        protected abstract void OnAttach();
    }

    public interface IRegionBehaviorCollection : IEnumerable<KeyValuePair<string, IRegionBehavior>>
    {
        void Add(string key, IRegionBehavior regionBehavior);

        bool ContainsKey(string key);
    }

    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionBehaviorCollection Behaviors { get; }

        IRegionManager RegionManager { get; set; }

        IRegionManager Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);
    }

    public class Region : IRegion
    {
        private readonly ViewsCollection views = new ViewsCollection();
        private readonly ViewsCollection activeViews = new ViewsCollection();
        private readonly BehaviorCollection behaviors;

        public Region()
        {
            this.behaviors = new BehaviorCollection(this);
        }

        public string Name { get; set; }

        public IViewsCollection Views => this.views;

        public IViewsCollection ActiveViews => this.activeViews;

        public IRegionBehaviorCollection Behaviors => this.behaviors;

        public IRegionManager RegionManager { get; set; }

        public IRegionManager Add(object view)
        {
            // A view already in the region is silently ignored. Prism's Region.Add throws
            // InvalidOperationException for a duplicate view.
            if (!this.views.Contains(view))
            {
                this.views.Add(view);
            }
            return this.RegionManager;
        }

        public virtual void Remove(object view)
        {
            // A view that is not in the region is passed over without error. Prism's Remove throws
            // ArgumentException for it.
            this.Deactivate(view);
            this.views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!this.views.Contains(view))
            {
                throw new ArgumentException("The view is not in the region.", nameof(view));
            }
            if (!this.activeViews.Contains(view))
            {
                this.activeViews.Add(view);
            }
        }

        public virtual void Deactivate(object view)
        {
            // Deactivating a view that is not in the region does nothing. Prism's Deactivate
            // throws ArgumentException for it.
            this.activeViews.Remove(view);
        }

        /// <summary>As Prism's: each change builds a new list, so an enumeration in progress goes on over its own.</summary>
        private class ViewsCollection : IViewsCollection
        {
            private List<object> items = new List<object>();

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public bool Contains(object value) => this.items.Contains(value);

            public void Add(object view)
            {
                this.items = new List<object>(this.items) { view };
                this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, view, this.items.Count - 1));
            }

            public void Remove(object view)
            {
                var index = this.items.IndexOf(view);
                if (index >= 0)
                {
                    this.items = this.items.Where((item, i) => i != index).ToList();
                    this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, view, index));
                }
            }

            public IEnumerator<object> GetEnumerator() => this.items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        private class BehaviorCollection : Dictionary<string, IRegionBehavior>, IRegionBehaviorCollection
        {
            private readonly IRegion region;

            public BehaviorCollection(IRegion region)
            {
                this.region = region;
            }

            public new void Add(string key, IRegionBehavior regionBehavior)
            {
                base.Add(key, regionBehavior);
                regionBehavior.Region = this.region;
                regionBehavior.Attach();
            }
        }
    }

    /// <summary>A region with at most one active view: activating one deactivates the other.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in this.ActiveViews.Where(v => v != view).ToList())
            {
                this.Deactivate(active);
            }
            base.Activate(view);
        }
    }

    /// <summary>Fills its region with the views registered for the region's name, now and as more are registered.</summary>
    internal class AutoPopulateRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "AutoPopulate";

        protected override void OnAttach() => ((RegionManager)this.Region.RegionManager).PopulateRegion(this.Region);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(string regionName, IRegion region);

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager AddToRegion(string regionName, object view);

        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        private static readonly List<WeakReference> RegionTargets = new List<WeakReference>();

        private readonly RegionCollection regions;
        /// <summary>
        /// Registrations belong to this manager only. Prism keeps them in the shared
        /// IRegionViewRegistry, so there a region of that name under any manager is populated.
        /// </summary>
        private readonly Dictionary<string, List<Func<object>>> registeredViews = new Dictionary<string, List<Func<object>>>();

        public RegionManager()
        {
            this.regions = new RegionCollection(this);
        }

        public IRegionCollection Regions => this.regions;

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        /// <summary>Creates the regions of the marked controls that now have a region manager above them.</summary>
        public static void UpdateRegions()
        {
            List<DependencyObject> targets;
            lock (RegionTargets)
            {
                RegionTargets.RemoveAll(r => !r.IsAlive);
                targets = RegionTargets.Select(r => r.Target).OfType<DependencyObject>().ToList();
            }
            foreach (var target in targets)
            {
                if (ContentControlRegionAdapter.TryCreateRegion(target))
                {
                    lock (RegionTargets)
                    {
                        RegionTargets.RemoveAll(r => r.Target == target);
                    }
                }
            }
        }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            this.Regions[regionName].Add(view);
            return this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            return this.RegisterViewWithRegion(regionName, () => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance(viewType));
        }

        /// <summary>The view is added now to an auto-populated region of that name, else when such a region is made.</summary>
        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (!this.registeredViews.TryGetValue(regionName, out var list))
            {
                this.registeredViews[regionName] = list = new List<Func<object>>();
            }
            list.Add(getContentDelegate);
            if (this.regions.ContainsRegionWithName(regionName) && this.regions[regionName].Behaviors.ContainsKey(AutoPopulateRegionBehavior.BehaviorKey))
            {
                this.regions[regionName].Add(getContentDelegate());
            }
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // This only records the target, and its region is made at the next UpdateRegions call.
            // Prism also tries when the control raises Loaded.
            lock (RegionTargets)
            {
                RegionTargets.Add(new WeakReference(target));
            }
        }

        internal void PopulateRegion(IRegion region)
        {
            if (this.registeredViews.TryGetValue(region.Name, out var list))
            {
                foreach (var getContent in list)
                {
                    region.Add(getContent());
                }
            }
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly RegionManager owner;
            private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

            public RegionCollection(RegionManager owner)
            {
                this.owner = owner;
            }

            public IRegion this[string regionName]
            {
                get
                {
                    if (!this.regions.TryGetValue(regionName, out var region))
                    {
                        throw new KeyNotFoundException($"The region manager does not contain the {regionName} region.");
                    }
                    return region;
                }
            }

            public void Add(string regionName, IRegion region)
            {
                if (this.regions.ContainsKey(regionName))
                {
                    throw new ArgumentException($"Region with name '{regionName}' already registered.");
                }
                region.Name = regionName;
                region.RegionManager = this.owner;
                this.regions[regionName] = region;
            }

            public bool ContainsRegionWithName(string regionName) => this.regions.ContainsKey(regionName);

            public IEnumerator<IRegion> GetEnumerator() => this.regions.Values.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }
    }
}
