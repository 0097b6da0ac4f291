// Stand-in for the application platform's UI controls and settings pages (the platform cannot be had
// here): the file dialogs service, locating a file prints it, the search box event,
// and the plain view models of the shared settings pages.
using System;
using JetBrains.Util;

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface IAsyncCommonFileDialogs
  {
  }

  /// <summary>
  /// Shows a file in the system's file manager.
  /// </summary>
  public interface ICommonLocateFile
  {
    void LocateFile(FileSystemPath path);
  }

  /// <summary>
  /// File services on the console: locating a file prints it.
  /// </summary>
  public class ConsoleFileDialogs : IAsyncCommonFileDialogs, ICommonLocateFile
  {
    public void LocateFile(FileSystemPath path) => Console.WriteLine($"[files] show {path?.FullPath} in the file manager");
  }
}

namespace JetBrains.Application.UI.Controls.Misc
{
  public class SearchModelEventArgs : EventArgs
  {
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
