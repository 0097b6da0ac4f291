// Stand-in for the platform's command types (the platform cannot be had here): commands that run a delegate.
using System;
using System.Windows.Input;
using JetBrains.Common.Util;

namespace JetBrains.Common.Util
{
  /// <summary>
  /// A command a view binds to.
  /// </summary>
  public interface ICommandContainer : ICommand
  {
  }
}

namespace JetBrains.Application.UI.Commands
{
  /// <summary>
  /// Runs the action when executed; without a can-execute check it is always enabled.
  /// </summary>
  public class DelegateCommand : ICommandContainer
  {
    private readonly Action myExecute;
    private readonly Func<bool> myCanExecute;

    public DelegateCommand(Action execute, Func<bool> canExecute = null)
    {
      myExecute = execute ?? throw new ArgumentNullException(nameof(execute));
      myCanExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter) => myCanExecute == null || myCanExecute();

    public void Execute(object parameter)
    {
      if (CanExecute(parameter))
        myExecute();
    }
  }

  /// <summary>
  /// An always enabled command that runs the action.
  /// </summary>
  public class SimpleCommand : DelegateCommand
  {
    public SimpleCommand(Action execute) : base(execute)
    {
    }
  }
}
