/*
 * Checks that the remote-connection view model reports itself available on Windows only. The
 * switch command must open exactly one content dialog, holding a connection-settings view model,
 * with a fixed title and size. The Dialogs stub records each content dialog and answers every
 * dialog call with a negative or null result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Util;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class RemoteConnectionTests
  {
    private sealed class Dialogs : IDialogService
    {
      /// <summary>
      /// The content and options of each content dialog, in the order shown.
      /// </summary>
      public readonly List<(object Content, DialogOptions Options)> Shown = new List<(object, DialogOptions)>();

      public Task<bool> ShowContentDialog<TContent>(TContent content, object owner, DialogOptions options)
      {
        Shown.Add((content, options));
        return Task.FromResult(false);
      }

      public Task<string> ShowOpenFileDialog(string initialDirectory, OpenFileDialogOptions options) => Task.FromResult<string>(null);
      public Task<string> ShowOpenFolderDialog() => Task.FromResult<string>(null);
      public Task<DialogResult> ShowDialogAsync(Lifetime lifetime, string title, object content, string okText, string cancelText) =>
        Task.FromResult(new DialogResult(false));
      public Task<bool> ShowAsync<TContent>(TContent content) => Task.FromResult(false);
    }

    [Fact]
    public void RemoteConnectionIsAvailableOnWindowsOnly()
    {
      using var home = new Home();
      Assert.Equal(PlatformUtil.RuntimePlatform == JetPlatform.Windows, home.Get<IRemoteConnectionVm>().IsAvailable.Value);
    }

    [Fact]
    public void SwitchToRemoteOpensConnectionSettingsDialog()
    {
      var dialogs = new Dialogs();
      // Built directly with the stub rather than through Home.
      var remote = new DotTraceRemoteConnectionVm(dialogs, null);
      remote.SwitchToRemoteCommand.Execute(null);
      // Assert.Single fails if the command opened no dialog or more than one.
      var (content, options) = Assert.Single(dialogs.Shown);
      Assert.IsType<RemoteConnectionsDialogVm>(content);
      Assert.Equal(("Remote Connection Settings", 550d, 400d), (options.WindowTitle, options.WindowWidth, options.WindowHeight));
    }
  }
}
