/*
 * Lets a Prism region show its active view in a separate window. The behavior listens to the
 * region's active views and all of its views. When a view is activated, it wraps that view in a
 * window from CreateWindow, sets the owner and shows the window. It closes the window again when
 * that view is deactivated or removed. When the user closes the window, the reverse path runs and
 * the view is deactivated. WindowWrapper adapts a WPF Window to IWindow, and contentDialog holds
 * the one window open per behavior.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace _prironor.WpfExtensions.Behaviors
{
    /// <summary>
    /// The window a dialog region shows its active view in.
    /// </summary>
    public interface IWindow
    {
        event EventHandler Closed;

        object Content { get; set; }

        /// <summary>
        /// For owners known only by a native window handle.
        /// </summary>
        void SetOwner(IntPtr owner);

        void SetOwner(DependencyObject owner);

        void Show();

        void Close();
    }

    /// <summary>
    /// Wraps a window of T, created through the service locator so that its constructor gets its
    /// dependencies.
    /// </summary>
    public class WindowWrapper<T> : IWindow where T : Window
    {
        /// <summary>
        /// Each wrapper gets its window at construction; whether that is a fresh instance depends
        /// on how T is registered with the locator.
        /// </summary>
        private readonly T window = (T)ServiceLocator.Current.GetInstance(typeof(T));

        public event EventHandler Closed
        {
            add { this.window.Closed += value; }
            remove { this.window.Closed -= value; }
        }

        public object Content
        {
            get { return this.window.Content; }
            set { this.window.Content = value; }
        }

        public void SetOwner(IntPtr owner)
        {
            new WindowInteropHelper(this.window).Owner = owner;
        }

        public void SetOwner(DependencyObject owner)
        {
            // Window.GetWindow gives the window that contains the element; it is null when the
            // element is in none, and then the dialog has no owner.
            this.window.Owner = Window.GetWindow(owner);
        }

        public void Show() => this.window.Show();

        public void Close() => this.window.Close();
    }

    /// <summary>
    /// Shows the view activated in the region in a window owned by the given handle or element, and
    /// closes it when the view is deactivated or removed; closing the window deactivates the view.
    /// </summary>
    public abstract class DialogActivationBehavior : RegionBehavior
    {
        private IWindow contentDialog;

        public IntPtr OwnerIntPtr { get; set; }

        public DependencyObject HostControl { get; set; }

        protected abstract IWindow CreateWindow();

        protected override void OnAttach()
        {
            this.Region.ActiveViews.CollectionChanged += this.ActiveViewsCollectionChanged;
            this.Region.Views.CollectionChanged += this.ViewsCollectionChanged;
        }

        private void ActiveViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the first new item is shown, and any previous dialog is closed first, so at
            // most one window stays open.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                this.CloseContentDialog();
                this.PrepareContentDialog(e.NewItems[0]);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && this.contentDialog != null && e.OldItems.Contains(this.contentDialog.Content))
            {
                this.CloseContentDialog();
            }
        }

        private void ViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removing the shown view from the region closes its window even if it was never
            // deactivated first.
            if (e.Action == NotifyCollectionChangedAction.Remove && this.contentDialog != null && e.OldItems.Contains(this.contentDialog.Content))
            {
                this.CloseContentDialog();
            }
        }

        private void PrepareContentDialog(object view)
        {
            this.contentDialog = this.CreateWindow();
            this.contentDialog.Content = view;
            // HostControl takes precedence, and OwnerIntPtr is used only when no host element is
            // set.
            if (this.HostControl != null)
            {
                this.contentDialog.SetOwner(this.HostControl);
            }
            else
            {
                this.contentDialog.SetOwner(this.OwnerIntPtr);
            }
            // Hooked before Show, so that a close by the user reaches ContentDialogClosed.
            this.contentDialog.Closed += this.ContentDialogClosed;
            this.contentDialog.Show();
        }

        private void CloseContentDialog()
        {
            var dialog = this.contentDialog;
            if (dialog != null)
            {
                // The field is cleared and the handler unhooked before Close, so the Closed event
                // raised by Close does not run ContentDialogClosed and deactivate the view.
                this.contentDialog = null;
                dialog.Closed -= this.ContentDialogClosed;
                dialog.Close();
                // Clearing Content after Close detaches the view from the window, so it can be
                // placed in a new one.
                dialog.Content = null;
            }
        }

        private void ContentDialogClosed(object sender, EventArgs e)
        {
            // Reached only when the window is closed by the user, since CloseContentDialog unhooks
            // first. Deactivating the view then raises a Remove in ActiveViews, which finds
            // contentDialog already null and does nothing.
            var view = this.contentDialog?.Content;
            this.contentDialog.Closed -= this.ContentDialogClosed;
            this.contentDialog = null;
            if (view != null && this.Region.ActiveViews.Contains(view))
            {
                this.Region.Deactivate(view);
            }
        }
    }
}
