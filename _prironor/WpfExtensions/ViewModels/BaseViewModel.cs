/*
 * Base of the view models; it raises property change notifications and keeps validation messages
 * per property name. Code adds and removes the errors, and the indexer only reads them. Each
 * change raises ErrorsChanged and a change notification for HasErrors. A registered child always
 * forwards removals up every level of parents, but forwards additions only when asked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace _prironor.WpfExtensions.ViewModels
{
    /// <summary>
    /// Base of the view models: property change notification, and validation errors kept per property
    /// (IDataErrorInfo); a registered child passes on to its parents the errors it adds with
    /// propagatesError.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        private readonly List<BaseViewModel> parents = new List<BaseViewModel>();

        public event PropertyChangedEventHandler PropertyChanged;

        public event Action ErrorsChanged;

        public string Error { get; set; }

        public bool HasErrors => this.errors.Values.Any(e => e.Count > 0);

        /// <summary>
        /// Joins every message for the property with new lines and returns null when it has none. A
        /// null name looks up the empty-string key.
        /// </summary>
        public string this[string propertyName] =>
            this.errors.TryGetValue(propertyName ?? string.Empty, out var list) && list.Count > 0 ? string.Join(Environment.NewLine, list) : null;

        public void AddError(string propertyName, string error, bool propagatesError)
        {
            if (!this.errors.TryGetValue(propertyName, out var list))
            {
                this.errors[propertyName] = list = new List<string>();
            }
            // A duplicate message raises no event but is still passed to the parents when
            // propagating.
            if (!list.Contains(error))
            {
                list.Add(error);
                this.OnErrorsChanged();
            }
            if (propagatesError)
            {
                this.parents.ForEach(p => p.AddError(propertyName, error, true));
            }
        }

        public void RemoveError(string propertyName, string error)
        {
            if (this.errors.TryGetValue(propertyName, out var list) && list.Remove(error))
            {
                this.OnErrorsChanged();
            }
            // Removal always goes to the parents, so a parent holding the same text loses it even
            // if the child added it without propagating.
            this.parents.ForEach(p => p.RemoveError(propertyName, error));
        }

        public void ClearErrors()
        {
            // Clears only this model's errors; parents keep what was propagated to them, and the
            // event is raised even when nothing was stored.
            this.errors.Clear();
            this.OnErrorsChanged();
        }

        protected void RegisterChildViewModelsForValidationErrors(params BaseViewModel[] children)
        {
            foreach (var child in children)
            {
                child.parents.Add(this);
            }
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // Expects a property access such as () => Name; any other body fails the cast with
            // InvalidCastException.
            this.RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnErrorsChanged()
        {
            this.ErrorsChanged?.Invoke();
            this.RaisePropertyChanged(nameof(this.HasErrors));
        }
    }
}
