/*
 * Writes snapshot record files straight into a test home's snapshots folder and checks what the
 * recent and temporary snapshot lists make of them: row order, profiling type, filtering, total
 * size, the stored sort key, missing-file validation and button states. Records builds each record
 * from a kind string and from day and second offsets to a fixed base time, so every expected date
 * and order is exact. List takes the recent list from the menu and pumps the data-pipe dispatcher
 * so queued updates reach the rows before a test reads them. The first test reopens the same home
 * folder to check that the sort key survives.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  // Snapshot records as the profiler leaves them in a home's snapshots folder.
  internal static class Records
  {
    /// <summary>
    /// Fixed UTC base for all record times; tests give offsets from it, so expectations do not
    /// depend on when the test runs.
    /// </summary>
    public static readonly DateTime Day = new DateTime(2026, 1, 1, 10, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Reads the current value of the storage path setting on each call, so a path changed in
    /// settings gives the new folder.
    /// </summary>
    public static string Folder(Home home) => home.Get<ISnapshotsSettingsProvider>().SnapshotsStoragePath.Value.FullPath;

    // No configuration for a null kind, else one of the kind: Timeline, Monitoring or a measure type.
    public static SnapshotRecord Record(string kind) => kind == null ? new SnapshotRecord()
      : SnapshotRecord.FromConfiguration(kind == "Timeline" || kind == "Monitoring"
        ? new ProfileConfiguration { Info = new TimelineInfo(), Monitoring = kind == "Monitoring" }
        : new ProfileConfiguration { Info = new PerformanceInfo { MeasureType = Enum.Parse<MeasureType>(kind) } });

    // Started `day` days after Day, lasting `seconds`, last used `used` days after Day; `padding` grows the file.
    public static FileSystemPath Write(string folder, string name, string kind, int day = 0, int seconds = 0, int used = 0,
      int padding = 0, bool temporary = false)
    {
      // Fields are set after the record is built; Template is filled with `padding` characters
      // only to make the file larger.
      var record = Record(kind);
      record.Name = name;
      record.StartTimeUtc = Day.AddDays(day);
      // End is start plus `seconds`, e.g. 150 gives a row Duration of 150 s.
      record.EndTimeUtc = record.StartTimeUtc.AddSeconds(seconds);
      record.LastAccessDate = Day.AddDays(used);
      record.IsTemporary = temporary;
      record.Template = new string('t', padding);
      // CreateDirectory does nothing when the folder exists, so many records can be written into
      // one folder.
      Directory.CreateDirectory(folder);
      // File name is the record name plus the snapshot extension, e.g. "alpha" plus the extension.
      var file = FileSystemPath.Parse(Path.Combine(folder, name + SnapshotRecord.Extension));
      record.Write(file);
      return file;
    }
  }

  public class SnapshotListTests
  {
    /// <summary>
    /// The cast shows menu item 1 is the recent snapshot list; the pump lets it take in records
    /// written before this call.
    /// </summary>
    private static DotTraceRecentSnapshotListVm List(Home home)
    {
      var list = (DotTraceRecentSnapshotListVm) home.Get<MenuModel>().MenuItems[1];
      DataPipeDispatcher.Pump();
      return list;
    }

    /// <summary>
    /// Names in the order the rows are shown, after sorting and filtering.
    /// </summary>
    private static string[] Names(DotTraceRecentSnapshotListVm list) => list.Snapshots.Value.Select(row => row.Name.Value).ToArray();

    [Fact]
    public void ListShowsTypesSortsFiltersAndKeepsTheSortKey()
    {
      // Kept outside the first home so the second home can reopen the same folder.
      string folder;
      using (var home = new Home())
      {
        folder = home.Folder;
        var snapshots = Records.Folder(home);
        var alpha = Records.Write(snapshots, "alpha", "Sampling", used: 1);
        Records.Write(snapshots, "beta", "Monitoring", used: 3);
        Records.Write(snapshots, "gamma", null, used: 2);
        var list = List(home);
        // Default order is by last access, newest first: beta used day 3, gamma day 2, alpha day
        // 1.
        Assert.Equal(new[] { "beta", "gamma", "alpha" }, Names(list));
        // The record written with a null kind has no configuration and gives a null profiling
        // type.
        Assert.Equal(new ProfileType?[] { ProfileType.Monitoring, null, ProfileType.Sampling },
          list.Snapshots.Value.Select(row => row.Model.ProfilingType));
        // Re-sorting follows the key change at once, with no pump needed.
        list.Sorter.SortKey.Value = SnapshotSortKey.Name;
        Assert.Equal(new[] { "alpha", "beta", "gamma" }, Names(list));
        // "PH" matches only "alpha", so the filter matches part of a name without regard to case.
        list.FilterString.Value = "PH";
        Assert.Equal(new[] { "alpha" }, Names(list));
        // Total size counts only the rows left by the filter: here the one alpha file.
        Assert.Equal(alpha.GetFileLength(), list.TotalSnapshotsSize.Value);
      }
      // A new home over the same folder reads the stored Name key back and sorts by it without
      // being told.
      using (var home = new Home(folder))
      {
        var list = List(home);
        Assert.Equal(SnapshotSortKey.Name, list.Sorter.SortKey.Value);
        Assert.Equal(new[] { "alpha", "beta", "gamma" }, Names(list));
      }
    }

    [Fact]
    public void TemporaryListHoldsOnlyTemporarySnapshots()
    {
      using var home = new Home();
      Records.Write(Records.Folder(home), "kept", "Tracing");
      Records.Write(Records.Folder(home), "scratch", "Tracing", temporary: true);
      // The temporary list is resolved directly from the home and holds only the record written
      // with temporary set.
      var rows = home.Get<DotTraceTemporarySnapshotListVm>().Snapshots.Value;
      Assert.Equal(new[] { "scratch" }, rows.Select(row => row.Name.Value));
      Assert.IsType<DotTraceTempSnapshotModel>(rows[0].Model);
    }

    [Theory]
    [InlineData("Sampling", false)]
    [InlineData("Sampling", true)]
    [InlineData("Timeline", false)]
    public void ValidationReportsAMissingFileAndSetsTheButtons(string kind, bool delete)
    {
      using var home = new Home();
      var file = Records.Write(Records.Folder(home), "gone", kind);
      var menu = home.Get<MenuModel>();
      // The validation object is taken before the file is deleted, so the refresh that follows is
      // seen on the same object.
      var validation = List(home).Snapshots.Value.Single().Validation;
      if (delete)
        File.Delete(file.FullPath);
      // Selecting the list's menu entry and pumping precedes the checks below.
      menu.SelectedMenuItemIndex.Value = 1;
      DataPipeDispatcher.Pump();
      // The folder watcher's refresh may still be on its way to the main-thread queue.
      for (var i = 0; i < 200 && delete && validation.ShowAnalyzeButton.Value; i++)
      {
        // At most 200 waits of 10 ms, about 2 s, ending early once the analyze button hides; the
        // loop is skipped when the file is kept.
        Thread.Sleep(10);
        DataPipeDispatcher.Pump();
      }
      var error = $"The snapshot file '{file.FullPath}' does not exist.";
      // No errors when the file stays, one "does not exist" message for each controller when it is
      // gone.
      var errors = delete ? new[] { error } : new string[0];
      Assert.Equal(errors, validation.ValidationController.Errors.Value);
      Assert.Equal(errors, validation.SnapshotValidationController.Errors.Value);
      // Open shows only for a kept non-Timeline snapshot on Windows; e.g. kept Sampling on Linux
      // gives false.
      var open = !delete && kind != "Timeline" && PlatformUtil.RuntimePlatform == JetPlatform.Windows;
      // Close is always shown; analyze, timeline buttons and AllowClose all follow whether the
      // file still exists.
      Assert.Equal((!delete, open, !delete, true, !delete), (validation.ShowAnalyzeButton.Value, validation.ShowOpenButton.Value,
        validation.ShowTimelineButtons.Value, validation.ShowCloseButton.Value, validation.AllowClose.Value));
    }

    /// <summary>
    /// Wraps a record in a live snapshot under a fresh lifetime; the default path serves tests that
    /// look only at the record.
    /// </summary>
    private static LiveRecentSnapshot Snapshot(SnapshotRecord record, string file = "/no-such-folder-5c1e/s.dtp") =>
      new LiveRecentSnapshot(new LifetimeDefinition(), FileSystemPath.Parse(file), record);

    // "Empty" is a configuration without info; 7 is a measure type of none of the kinds.
    [Theory]
    [InlineData(null, null)]
    [InlineData("Empty", null)]
    [InlineData("Timeline", ProfileType.Timeline)]
    [InlineData("Monitoring", ProfileType.Monitoring)]
    [InlineData("Sampling", ProfileType.Sampling)]
    [InlineData("Tracing", ProfileType.Tracing)]
    [InlineData("LineByLine", ProfileType.LineByLine)]
    [InlineData("7", null)]
    public void ProfilingTypeFollowsTheConfiguration(string kind, ProfileType? expected)
    {
      // "Empty" skips Records.Record, which always sets Info for a non-null kind; other kinds go
      // through it, where "7" parses as a numeric measure type.
      var record = kind == "Empty" ? SnapshotRecord.FromConfiguration(new ProfileConfiguration()) : Records.Record(kind);
      Assert.Equal(expected, Snapshot(record).GetProfilingType());
    }

    [Fact]
    public void TemporaryRowCopiesTheSnapshotOnce()
    {
      // A unique temp folder per run, so repeated or parallel runs do not share files; it is
      // removed at the end.
      var folder = Path.Combine(Path.GetTempPath(), "home-tests-" + Guid.NewGuid().ToString("N"));
      var file = Records.Write(folder, "scratch", "Tracing", seconds: 150, used: 4, temporary: true);
      var size = file.GetFileLength();
      // The record is read back from disk, so the row is built from what was written.
      var snapshot = Snapshot(SnapshotRecord.TryRead(file, out _), file.FullPath);
      snapshot.IsFavorite.Value = true;
      // The row is built after IsFavorite is set true; the rename and unfavorite that follow must
      // not reach it, as the next assertions check.
      var row = new DotTraceTempSnapshotModel(snapshot);
      snapshot.Name.Value = "renamed";
      snapshot.IsFavorite.Value = false;
      // Row keeps "scratch" and favorite true from construction; IsChecked starts false.
      Assert.Equal(("scratch", true, false, true), (row.Name.Value, row.IsFavorite.Value, row.IsChecked.Value, row.IsTemporary.Value));
      // Creation date comes from the start (day 0) and last access from `used` 4, i.e. base plus
      // four days.
      Assert.Equal((Records.Day, Records.Day.AddDays(4)), (row.CreationDate, row.LastAccessDate.Value));
      Assert.Equal(TimeSpan.FromSeconds(150), row.Duration);
      Assert.Equal(ProfileType.Tracing, row.ProfilingType);
      // Size equals the file length measured before the row existed.
      Assert.Equal(size, row.Size.Value);
      Assert.Equal((snapshot.Id, snapshot), (row.Id, row.Snapshot));
      Directory.Delete(folder, true);
    }
  }
}
