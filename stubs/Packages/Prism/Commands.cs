// Stand-in for Prism (not served): DelegateCommand and DelegateCommand<T>, commands over a delegate
// with an optional can-execute check.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            // Raised directly here; Prism posts it to the synchronization context captured at
            // construction.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        readonly Action _execute;
        readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? (() => true);
        }

        public bool CanExecute() => _canExecute();

        public void Execute() => _execute();

        public override bool CanExecute(object parameter) => CanExecute();

        public override void Execute(object parameter) => Execute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        readonly Action<T> _execute;
        readonly Func<T, bool> _canExecute;

        /// <summary>
        /// Prism rejects a non-nullable value type for T; this stub does not check.
        /// </summary>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? (_ => true);
        }

        public bool CanExecute(T parameter) => _canExecute(parameter);

        public void Execute(T parameter) => _execute(parameter);

        public override bool CanExecute(object parameter) => CanExecute(parameter == null ? default : (T)parameter);

        public override void Execute(object parameter) => Execute(parameter == null ? default : (T)parameter);
    }
}
