using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VelvoNia.Xamarin
{
    /// <summary>
    /// A command running its asynchronous action one at a time: an Execute while a run is still going
    /// (a double tap) is skipped.
    /// </summary>
    public class SequentialCommand : ICommand
    {
        private readonly Func<object, Task> _execute;
        private int _runningCount;

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        protected bool IsRunning => _runningCount > 0;

        public SequentialCommand(Func<Task> execute) : this(_ => execute())
        {
        }

        protected SequentialCommand(Func<object, Task> execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public virtual async Task ExecuteAsync(object parameter)
        {
            if (!ShouldRun(parameter))
            {
                return;
            }

            _runningCount++;
            try
            {
                await _execute(parameter);
            }
            finally
            {
                _runningCount--;
            }
        }

        /// <summary>
        /// Whether a new run starts now; by default only when no run is going.
        /// </summary>
        protected virtual bool ShouldRun(object parameter)
        {
            return !IsRunning;
        }
    }
}
