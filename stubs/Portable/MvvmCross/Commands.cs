// Stand-in for MvvmCross commands: IMvxCommand, MvxCommand(<T>) and MvxAsyncCommand(<T>).
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public abstract class MvxCommandBase : IMvxCommand
    {
        /// <summary>
        /// CanExecute is always true and CanExecuteChanged drops its handlers, unlike MvvmCross,
        /// where a canExecute function and RaiseCanExecuteChanged drive them.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute() => Execute(null);
        public abstract void Execute(object parameter);

        protected static T Argument<T>(object parameter) => parameter == null ? default(T) : (T)parameter;
    }

    public class MvxCommand : MvxCommandBase
    {
        readonly Action _execute;
        public MvxCommand(Action execute) { _execute = execute; }
        public override void Execute(object parameter) => _execute();
    }

    public class MvxCommand<T> : MvxCommandBase
    {
        readonly Action<T> _execute;
        public MvxCommand(Action<T> execute) { _execute = execute; }
        public override void Execute(object parameter) => _execute(Argument<T>(parameter));
    }

    // Execute starts the task and returns; ExecuteAsync lets a caller wait for it.
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        public abstract Task ExecuteAsync(object parameter = null);

        /// <summary>
        /// Runs may overlap here, whereas MvvmCross's async command by default blocks a second run
        /// while one is going.
        /// </summary>
        public override void Execute(object parameter)
        {
            ExecuteAsync(parameter).ContinueWith(t => System.Diagnostics.Debug.WriteLine("MvxAsyncCommand failed: " + t.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase
    {
        readonly Func<Task> _execute;
        public MvxAsyncCommand(Func<Task> execute) { _execute = execute; }
        public override Task ExecuteAsync(object parameter = null) => _execute();
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase
    {
        readonly Func<T, Task> _execute;
        public MvxAsyncCommand(Func<T, Task> execute) { _execute = execute; }
        public override Task ExecuteAsync(object parameter = null) => _execute(Argument<T>(parameter));
    }
}
