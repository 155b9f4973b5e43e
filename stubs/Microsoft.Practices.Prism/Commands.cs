// Stand-in for Prism 5's DelegateCommand and DelegateCommand<T> (Microsoft.Practices.Prism.Commands).
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Func<object, Task> execute;
        private readonly Func<object, bool> canExecute;

        protected DelegateCommandBase(Func<object, Task> execute, Func<object, bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute ?? (_ => true);
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter) => this.canExecute(parameter);

        async void ICommand.Execute(object parameter) => await this.execute(parameter);

        protected bool CanExecuteCore(object parameter) => this.canExecute(parameter);

        protected Task ExecuteCore(object parameter) => this.execute(parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
            : this(() => { executeMethod(); return Task.FromResult(0); }, canExecuteMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }
        }

        private DelegateCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
            : base(_ => executeMethod(), canExecuteMethod == null ? (Func<object, bool>)null : _ => canExecuteMethod())
        {
        }

        public static DelegateCommand FromAsyncHandler(Func<Task> executeMethod, Func<bool> canExecuteMethod = null)
        {
            return new DelegateCommand(executeMethod ?? throw new ArgumentNullException(nameof(executeMethod)), canExecuteMethod);
        }

        public Task Execute() => this.ExecuteCore(null);

        public bool CanExecute() => this.CanExecuteCore(null);
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        /// <summary>
        /// A null executeMethod is not rejected here, unlike Prism 5, which throws
        /// ArgumentNullException on construction. Here the null surfaces only when the command
        /// runs.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
            : base(p => { executeMethod((T)p); return Task.FromResult(0); }, canExecuteMethod == null ? (Func<object, bool>)null : p => canExecuteMethod((T)p))
        {
        }

        public Task Execute(T parameter) => this.ExecuteCore(parameter);

        public bool CanExecute(T parameter) => this.CanExecuteCore(parameter);
    }
}
