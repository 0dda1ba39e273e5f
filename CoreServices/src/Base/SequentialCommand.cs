using System;
using System.Threading.Tasks;

namespace CoreServices.Base
{
    /// <summary>
    /// VelvoNia.Xamarin's SequentialCommand with a CommandMode: RunOneAtTheTime skips an Execute while
    /// a run is going and for delay milliseconds after it; RunAlways runs every time. The name
    /// identifies the command.
    /// </summary>
    public class SequentialCommand : VelvoNia.Xamarin.SequentialCommand
    {
        private readonly CommandMode _mode;
        private readonly double _delay;
        private DateTime _blockedUntil = DateTime.MinValue;

        public string Name { get; }

        public SequentialCommand(Func<Task> execute, CommandMode mode = CommandMode.RunOneAtTheTime, double delay = double.NaN, string name = null)
            : this(_ => execute(), mode, delay, name)
        {
        }

        public SequentialCommand(Func<Task> execute, string name)
            : this(execute, CommandMode.RunOneAtTheTime, double.NaN, name)
        {
        }

        public SequentialCommand(Action execute, CommandMode mode = CommandMode.RunOneAtTheTime, double delay = double.NaN, string name = null)
            : this(_ => { execute(); return Task.CompletedTask; }, mode, delay, name)
        {
        }

        public SequentialCommand(Action execute, string name)
            : this(execute, CommandMode.RunOneAtTheTime, double.NaN, name)
        {
        }

        public SequentialCommand(Action<object> execute, CommandMode mode = CommandMode.RunOneAtTheTime, double delay = double.NaN, string name = null)
            : this(parameter => { execute(parameter); return Task.CompletedTask; }, mode, delay, name)
        {
        }

        public SequentialCommand(Func<object, Task> execute, CommandMode mode = CommandMode.RunOneAtTheTime, double delay = double.NaN, string name = null)
            : base(execute)
        {
            _mode = mode;
            _delay = delay;
            Name = name;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            if (!ShouldRun(parameter))
            {
                return;
            }
            await base.ExecuteAsync(parameter);
            if (!double.IsNaN(_delay))
            {
                _blockedUntil = DateTime.Now.AddMilliseconds(_delay);
            }
        }

        protected override bool ShouldRun(object parameter)
        {
            return _mode == CommandMode.RunAlways || (base.ShouldRun(parameter) && DateTime.Now >= _blockedUntil);
        }
    }
}
