/*
 * Tests the compact recent-snapshot list built by BuildLiteListViewModel from the Home's services
 * plus a filter pipe and a selection pipe. Each test writes records into the snapshot folder
 * first. It then checks type filtering, the hidden flag, explicit exclusions, text search, the
 * empty flag, and the selection handed back through the selection pipe. It also checks that every
 * sort key orders the list the same way as the full recent-snapshots screen, menu item 1.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.DotTrace.Features.OpenSnapshotDialog;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Lite;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Util;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class LiteListTests
  {
    /// <summary>
    /// A null selection is replaced by a new pipe holding null, so callers that ignore selection
    /// still pass one; filter itself may be null, as in the sorter test.
    /// </summary>
    private static DotTraceLiteRecentSnapshotListViewModel Lite(Home home, IDataProvider<SnapshotFilter> filter,
      IDataController<IDotTraceLiteRecentSnapshotFacade> selection = null) =>
      DotTraceSnapshotListHelpers.BuildLiteListViewModel(home.Get<Lifetime>(), home.Get<DotTraceProfilerProductSettings>(),
        home.Get<IRecentSnapshotsStorage>(), home.Get<IAsyncAppIconExtractor>(),
        selection ?? DataProviders.Create<IDotTraceLiteRecentSnapshotFacade>(null), filter);

    /// <summary>
    /// Rows are read in the list's current order, so callers can compare sort results directly.
    /// </summary>
    private static string[] Names(DotTraceLiteRecentSnapshotListViewModel lite) =>
      lite.SnapshotsList.Select(row => ((SnapshotWithIconViewModel) row.NameWithIcon).Name.Value).ToArray();

    [Fact]
    public void LiteListFiltersSearchesReportsEmptinessAndGivesTheSelectedFile()
    {
      using var home = new Home();
      var folder = Records.Folder(home);
      var sampling = Records.Write(folder, "sampling", "Sampling");
      Records.Write(folder, "tracing", "Tracing");
      var filter = DataProviders.Create(new SnapshotFilter(SnapshotType.Sampling));
      var selection = DataProviders.Create<IDotTraceLiteRecentSnapshotFacade>(null);
      var lite = Lite(home, filter, selection);
      // Only the sampling record passes the Sampling filter, so Single succeeds; selecting the row
      // pushes its facade into the selection pipe, whose index file path must equal the path
      // Records.Write returned.
      lite.SelectedSnapshot.Value = lite.SnapshotsList.Single();
      Assert.Equal(sampling, selection.Value.SnapshotIndexFilePath);
      // "TRAC" matches "tracing" regardless of case, but the Sampling filter still removes that
      // record, so the list and the empty flag both report nothing.
      lite.FilterString.Value = "TRAC";
      Assert.Empty(lite.SnapshotsList);
      Assert.True(lite.IsEmpty.Value);
      // Widening the filter keeps the search text applied, so exactly the tracing record comes
      // back.
      filter.Value = new SnapshotFilter(SnapshotType.All);
      Assert.Equal(new[] { "tracing" }, Names(lite));
      Assert.False(lite.IsEmpty.Value);
      var row = lite.SnapshotsList.Single();
      Assert.Equal("Tracing", row.ProfilingTypeIcon.ToString());
      Assert.Equal("0:00:00", row.Duration.ToString());
    }

    [Theory]
    [InlineData(null, null, "lbl mon none smp tl trc")]
    [InlineData(SnapshotType.All, "trc", "lbl mon none smp tl")]
    [InlineData(SnapshotType.Sampling, null, "smp")]
    [InlineData(SnapshotType.TimeBased, null, "lbl trc")]
    [InlineData(SnapshotType.TimeBased, "lbl", "trc")]
    public void FilterKeepsShownSnapshotsOfTheAllowedTypeLessTheExcluded(SnapshotType? type, string excluded, string expected)
    {
      using var home = new Home();
      var folder = Records.Folder(home);
      // Seven records: "hid" is a second Sampling record that gets hidden below, and "none" is
      // written with a null kind.
      foreach (var (name, kind) in new[] { ("tl", "Timeline"), ("mon", "Monitoring"), ("smp", "Sampling"), ("hid", "Sampling"),
                 ("trc", "Tracing"), ("lbl", "LineByLine"), ("none", null) })
        Records.Write(folder, name, kind);
      // Hiding "hid" keeps it out of every expected list, e.g. the Sampling case expects "smp"
      // alone.
      home.Get<IRecentSnapshotsStorage>().LoadStoredSnapshots().Single(s => s.Name.Value == "hid").ShowInList.Value = false;
      // Exclusions are full paths of the form folder/name plus SnapshotRecord.Extension; in the
      // TimeBased case excluding "lbl" leaves only "trc".
      var exclusions = excluded == null ? null : new[] { FileSystemPath.Parse(Path.Combine(folder, excluded + SnapshotRecord.Extension)) };
      // A null type puts a null filter into the pipe, which the first case expects to show every
      // visible record, "none" included.
      var lite = Lite(home, DataProviders.Create(type == null ? null : new SnapshotFilter(type.Value, exclusions)));
      // Names are sorted ordinally because the list's own order is not under test here.
      Assert.Equal(expected.Split(' '), Names(lite).OrderBy(name => name, StringComparer.Ordinal));
    }

    [Fact]
    public void UnknownSnapshotTypeThrows()
    {
      using var home = new Home();
      Records.Write(Records.Folder(home), "smp", "Sampling");
      var filter = DataProviders.Create<SnapshotFilter>(null);
      Lite(home, filter);
      // Setting the value runs the filter at once, so the exception for the out-of-range type
      // surfaces in this setter.
      Assert.Throws<ArgumentOutOfRangeException>(() => filter.Value = new SnapshotFilter((SnapshotType) 42));
    }

    [Theory]
    [InlineData(SnapshotSortKey.LastAccessDate, "b c a")]
    [InlineData(SnapshotSortKey.Name, "a b c")]
    [InlineData(SnapshotSortKey.Duration, "c a b")]
    [InlineData(SnapshotSortKey.CreatedDate, "a c b")]
    [InlineData(SnapshotSortKey.Size, "b a c")]
    public void BothSortersOrderByTheKey(SnapshotSortKey key, string expected)
    {
      using var home = new Home();
      var folder = Records.Folder(home);
      // Apart from Name, each expected order runs from the largest matching argument down:
      // Duration puts c (3600 s) before a (60) before b (10), Size puts b (padding 1000) before a
      // (500) before c (none), and CreatedDate puts a (day 2) before c (1) before b (0).
      Records.Write(folder, "a", "Sampling", day: 2, seconds: 60, used: 10, padding: 500);
      Records.Write(folder, "b", "Tracing", day: 0, seconds: 10, used: 59, padding: 1000);
      Records.Write(folder, "c", "Timeline", day: 1, seconds: 3600, used: 31);
      var lite = Lite(home, null);
      lite.Sorter.SortKey.Value = key;
      Assert.Equal(expected.Split(' '), Names(lite));
      var list = (DotTraceRecentSnapshotListVm) home.Get<MenuModel>().MenuItems[1];
      list.Sorter.SortKey.Value = key;
      // The full list updates through queued pipe work, so Pump must run before reading it; the
      // lite list is read right after the set.
      DataPipeDispatcher.Pump();
      Assert.Equal(expected.Split(' '), list.Snapshots.Value.Select(row => row.Name.Value));
    }
  }
}
