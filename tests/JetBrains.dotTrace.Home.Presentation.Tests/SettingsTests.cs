/*
 * Tests the settings page, menu item 2. The snapshots folder and the viewer option must survive a
 * restart, and invalid folder text shows its message while the stored path stays. The drop-down
 * copy is loaded on open and written back on close. Cleanup changes log usage events to usage.log
 * in the data folder. The tests also cover cache size and clearing, and how entry-point modes map
 * to usage values.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.FUS;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.HabitatDetector;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Windows.Profiler.FUS;
using JetBrains.Util;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class SettingsTests
  {
    private static DotTraceSettingsVm Page(Home home)
    {
      var page = (DotTraceSettingsVm) home.Get<MenuModel>().MenuItems[2];
      // Pump lets the page load its values from settings before tests read them.
      DataPipeDispatcher.Pump();
      return page;
    }

    [Fact]
    public void ValidFolderAndViewerOptionAreSavedAndSurviveRestart()
    {
      string folder;
      var snapshots = Path.Combine(Path.GetTempPath(), "home-tests-snapshots-" + System.Guid.NewGuid().ToString("N"));
      using (var home = new Home())
      {
        folder = home.Folder;
        var page = Page(home);
        page.SnapshotsStoragePath.Value = snapshots;
        page.UseCrossPlatformViewer.Value = true;
        // Only the visibility depends on the platform; the next Home still reads the option as
        // set.
        Assert.Equal(PlatformUtil.RuntimePlatform == JetPlatform.Windows, page.UseCrossPlatformViewerIsVisible.Value);
      }
      using (var home = new Home(folder))
      {
        var page = Page(home);
        Assert.Equal(snapshots, page.SnapshotsStoragePath.Value);
        // Both the page's text and the provider's parsed path must hold the saved folder.
        Assert.Equal(FileSystemPath.Parse(snapshots), home.Get<ISnapshotsSettingsProvider>().SnapshotsStoragePath.Value);
        Assert.True(page.UseCrossPlatformViewer.Value);
      }
    }

    [Theory]
    [InlineData("", "Snapshots folder is not specified")]
    [InlineData("relative/folder", "The specified directory path is invalid")]
    [InlineData("/no-such-parent-folder-4d1f/snapshots", "The specified parent directory does not exist")]
    public void InvalidFolderShowsItsMessageAndIsNotSaved(string text, string message)
    {
      using var home = new Home();
      var page = Page(home);
      var saved = home.Get<ISnapshotsSettingsProvider>().SnapshotsStoragePath.Value;
      // Rooted text goes through GetFullPath, so the parent-missing case is rooted on every
      // platform; empty and relative text pass unchanged.
      page.SnapshotsStoragePath.Value = Path.IsPathRooted(text) ? Path.GetFullPath(text) : text;
      var errors = (INotifyDataErrorInfo) page.SnapshotsStoragePath;
      // Exactly one validation message is expected for the Value property.
      Assert.Equal(new object[] { message }, errors.GetErrors("Value").Cast<object>());
      Assert.Equal(saved, home.Get<ISnapshotsSettingsProvider>().SnapshotsStoragePath.Value);
    }

    [Fact]
    public void DropDownCopyIsLoadedOnOpenAndWrittenBackOnClose()
    {
      using var home = new Home();
      var page = Page(home);
      var settings = home.Get<ISnapshotsSettingsProvider>();
      // Opening copies the stored path into SnapshotsStorage; edits there stay local until the
      // drop-down closes.
      page.IsDropDownOpen.Value = true;
      Assert.Equal(settings.SnapshotsStoragePath.Value, page.SnapshotsStorage.Value);
      var chosen = FileSystemPath.Parse(Path.Combine(home.Folder, "Chosen"));
      page.SnapshotsStorage.Value = chosen;
      Assert.NotEqual(chosen, settings.SnapshotsStoragePath.Value);
      // Closing writes the copy back to settings and refreshes the text shown.
      page.IsDropDownOpen.Value = false;
      Assert.Equal(chosen, settings.SnapshotsStoragePath.Value);
      Assert.Equal(chosen.FullPath, page.SnapshotsStoragePath.Value);
    }

    [Fact]
    public void CleanupChangesLogCollectorEventsButBindingLogsNothing()
    {
      using var home = new Home();
      var page = Page(home);
      var log = Path.Combine(home.Folder, "usage.log");
      // Opening the page writes no event, so the log does not exist yet.
      Assert.False(File.Exists(log));
      page.CleanupSettings.IsAutoCleanupByDateEnabled.Value = true;
      page.CleanupSettings.CleanupByDateThreshold.Value = 12;
      // Each line is: time, group, group version, event, field=value.
      Assert.Equal(new[] { "1/SetAutoDeleteSnapshotByTimeChanged/value=True", "1/SetAutoDeleteSnapshotTimeChanged/daysCount=12" },
        File.ReadAllLines(log).Select(line => string.Join("/", line.Split('\t').Skip(2))));
    }

    [Fact]
    public void CacheSizeCountsFilesOneLevelDownAndClearCacheEmptiesIt()
    {
      string folder;
      using (var home = new Home())
      {
        folder = home.Folder;
        var cache = Path.Combine(folder, "Cache");
        // Only files one level under Cache are counted: a/one (100) and b/two (50) give 150, while
        // top (1000) sits directly in Cache and a/deep/three (7000) lies two levels down.
        Directory.CreateDirectory(Path.Combine(cache, "a", "deep"));
        Directory.CreateDirectory(Path.Combine(cache, "b"));
        File.WriteAllBytes(Path.Combine(cache, "a", "one"), new byte[100]);
        File.WriteAllBytes(Path.Combine(cache, "b", "two"), new byte[50]);
        File.WriteAllBytes(Path.Combine(cache, "top"), new byte[1000]);
        File.WriteAllBytes(Path.Combine(cache, "a", "deep", "three"), new byte[7000]);
        var page = Page(home);
        Assert.Equal(150, page.CacheSize.Value);
        Assert.True(page.ClearCacheCommand.CanExecute(null));
        // Clearing removes every entry under Cache, the top-level file and the subfolders
        // included.
        page.ClearCacheCommand.Execute(null);
        Assert.Empty(Directory.EnumerateFileSystemEntries(cache));
      }
      using (var home = new Home(folder))
      {
        var page = Page(home);
        // After the restart the empty cache reports 0 and the clear command is disabled.
        Assert.Equal(0, page.CacheSize.Value);
        Assert.False(page.ClearCacheCommand.CanExecute(null));
      }
    }

    [Theory]
    [InlineData(EntryPointMode.NotSelected, EntryPoint.NotSelected)]
    [InlineData(EntryPointMode.General, EntryPoint.DotTraceGeneral)]
    [InlineData(EntryPointMode.Unity, EntryPoint.DotTraceUnity)]
    [InlineData(EntryPointMode.Unreal, EntryPoint.DotTraceUnreal)]
    [InlineData((EntryPointMode) 42, EntryPoint.Unknown)]
    public void ExtraInfoHolderMapsEntryPointMode(EntryPointMode mode, EntryPoint expected)
    {
      var holder = new DotTraceProfilingSessionExtraInfoDataHolder();
      // A new holder reports Unknown before any mode is set, and the out-of-range mode 42 also
      // maps to Unknown.
      Assert.Equal(EntryPoint.Unknown, holder.GetEntryPoint());
      holder.SetLastUsedEntryPointMode(mode);
      Assert.Equal(expected, holder.GetEntryPoint());
    }
  }
}
