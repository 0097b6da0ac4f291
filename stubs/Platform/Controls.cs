// Stand-in for the application platform's UI controls and settings pages (the platform cannot be had
// here): file dialogs ask for a path on the console, locating a file prints it, the search box event,
// and the plain view models of the shared settings pages.
using System;
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface IAsyncCommonFileDialogs
  {
    /// <summary>
    /// The chosen folder, or null when cancelled.
    /// </summary>
    Task<FileSystemPath> BrowseForFolderAsync(string title);
  }

  /// <summary>
  /// Shows a file in the system's file manager.
  /// </summary>
  public interface ICommonLocateFile
  {
    void LocateFile(FileSystemPath path);
  }

  /// <summary>
  /// File dialogs on the console: the title goes to standard output and the path is read from standard
  /// input; an empty line, the end of input or an unparsable path cancels.
  /// </summary>
  public class ConsoleFileDialogs : IAsyncCommonFileDialogs, ICommonLocateFile
  {
    public Task<FileSystemPath> BrowseForFolderAsync(string title) => Task.FromResult(Ask(title + " (folder)"));

    public void LocateFile(FileSystemPath path) => Console.WriteLine($"[files] show {path?.FullPath} in the file manager");

    private static FileSystemPath Ask(string title)
    {
      Console.WriteLine($"[dialog] {title}:");
      var answer = Console.ReadLine();
      if (string.IsNullOrWhiteSpace(answer))
        return null;
      var path = FileSystemPath.TryParse(answer.Trim());
      return path.IsEmpty ? null : path;
    }
  }
}

namespace JetBrains.Application.UI.Controls.Misc
{
  public class SearchModelEventArgs : EventArgs
  {
    public SearchModelEventArgs(string value)
    {
      Value = value;
    }

    /// <summary>
    /// The text in the search box.
    /// </summary>
    public string Value { get; }
  }

  /// <summary>
  /// Raised by a search box when its text changes.
  /// </summary>
  public delegate void SearchModelEventHandler(object sender, SearchModelEventArgs args);
}

namespace JetBrains.Application.UI.PersistentSidebar.Header.Manager
{
  /// <summary>
  /// The shared keyboard-navigation settings page (nothing to set in a console host).
  /// </summary>
  public class KeyboardNavigationSettingsVm
  {
  }

  /// <summary>
  /// The shared region-and-culture settings page (nothing to set in a console host).
  /// </summary>
  public class RegionAndCultureSettingsVm
  {
  }
}
