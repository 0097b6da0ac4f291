// Stand-in for the profiler home host's dialog service (the host cannot be had here): a console
// dialog prints its title and reads its answer (a path, OK or cancel) from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs
{
  public class FileDialogFilter
  {
    public string Name { get; set; }
    public List<string> Extensions { get; set; } = new List<string>();
  }

  public class OpenFileDialogOptions
  {
    public string Title { get; set; }
    public List<FileDialogFilter> Filters { get; set; } = new List<FileDialogFilter>();
  }

  public class DialogOptions
  {
    public string WindowTitle { get; set; }
    public double WindowWidth { get; set; }
    public double WindowHeight { get; set; }
  }

  public class DialogResult
  {
    public DialogResult(bool isOk)
    {
      IsOk = isOk;
    }

    public bool IsOk { get; }
  }

  public interface IDialogService
  {
    /// <summary>
    /// The chosen file path, or null when cancelled.
    /// </summary>
    Task<string> ShowOpenFileDialog(string initialDirectory, OpenFileDialogOptions options);

    /// <summary>
    /// The chosen folder path, or null when cancelled.
    /// </summary>
    Task<string> ShowOpenFolderDialog();

    /// <summary>
    /// Shows the content with OK and Cancel buttons; a dialog still open when the lifetime ends is cancelled.
    /// </summary>
    Task<DialogResult> ShowDialogAsync(Lifetime lifetime, string title, object content, string okText, string cancelText);

    /// <summary>
    /// Shows the content in a window; true when closed with OK.
    /// </summary>
    Task<bool> ShowContentDialog<TContent>(TContent content, object owner, DialogOptions options);

    /// <summary>
    /// Shows a dialog view model, titled by its type; true when closed with OK.
    /// </summary>
    Task<bool> ShowAsync<TContent>(TContent content);
  }

  /// <summary>
  /// Dialogs on the console: the title goes to standard output, the answer comes from standard input.
  /// </summary>
  public class ConsoleDialogService : IDialogService
  {
    public Task<string> ShowOpenFileDialog(string initialDirectory, OpenFileDialogOptions options)
    {
      var filters = options?.Filters ?? new List<FileDialogFilter>();
      var filterText = string.Join("; ", filters.Select(f => $"{f.Name} ({string.Join(";", f.Extensions)})"));
      return Task.FromResult(AskPath(options?.Title ?? "Open File", filterText));
    }

    public Task<string> ShowOpenFolderDialog()
    {
      return Task.FromResult(AskPath("Select Folder", null));
    }

    public Task<DialogResult> ShowDialogAsync(Lifetime lifetime, string title, object content, string okText, string cancelText)
    {
      // A dialog whose lifetime has already ended is not shown and counts as cancelled.
      var isOk = lifetime.IsAlive && AskOk(title, okText ?? "OK", cancelText ?? "Cancel");
      return Task.FromResult(new DialogResult(isOk));
    }

    public Task<bool> ShowContentDialog<TContent>(TContent content, object owner, DialogOptions options)
    {
      var title = options?.WindowTitle ?? typeof(TContent).Name;
      if (options != null && options.WindowWidth > 0)
        title += $" ({options.WindowWidth} x {options.WindowHeight})";
      return Task.FromResult(AskOk(title, "OK", "Cancel"));
    }

    public Task<bool> ShowAsync<TContent>(TContent content)
    {
      return Task.FromResult(AskOk((content?.GetType() ?? typeof(TContent)).Name, "OK", "Cancel"));
    }

    private static string AskPath(string title, string filters)
    {
      Console.WriteLine($"[dialog] {title}" + (string.IsNullOrEmpty(filters) ? "" : $" [{filters}]"));
      Console.WriteLine("[dialog] enter a path (empty or 'cancel' to cancel):");
      var answer = Console.ReadLine()?.Trim();
      return string.IsNullOrEmpty(answer) || answer.Equals("cancel", StringComparison.OrdinalIgnoreCase) ? null : answer;
    }

    private static bool AskOk(string title, string okText, string cancelText)
    {
      Console.WriteLine($"[dialog] {title}");
      Console.WriteLine($"[dialog] {okText} / {cancelText}?");
      var answer = Console.ReadLine()?.Trim() ?? "";
      return answer.Equals(okText, StringComparison.OrdinalIgnoreCase) || answer.Equals("ok", StringComparison.OrdinalIgnoreCase);
    }
  }

  /// <summary>
  /// A home menu item that runs a command instead of showing a screen.
  /// </summary>
  public abstract class CommandMenuItemBase : IMenuItem
  {
    public string DisplayName { get; protected set; }
    public string AccessKey { get; protected set; }
    public ICommand Command { get; protected set; }
  }
}
