using System;
using System.Windows.Input;
using JetBrains.Application.UI.Commands;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  /// <summary>
  /// Menu entry that switches the profiling mode when chosen.
  /// </summary>
  public class DotTraceChangeModeElementViewModel
  {
    public DotTraceChangeModeElementViewModel(object content, string accessKey, Action command)
    {
      Content = content;
      AccessKey = accessKey;
      // With no can-execute check passed, the command is always shown as enabled.
      Command = new DelegateCommand(command, null);
    }

    /// <summary>
    ///   Контент для выбора режима запуска.
    /// </summary>
    public object Content { get; }

    /// <summary>
    ///   Команда выбора режима запуска.
    /// </summary>
    public ICommand Command { get; }

    /// <summary>
    /// Access key shown with the menu entry for keyboard selection.
    /// </summary>
    public string AccessKey { get; }
  }
}
