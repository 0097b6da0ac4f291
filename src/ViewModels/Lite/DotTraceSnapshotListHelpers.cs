/*
 * Builds the recent-snapshot list for the lite home screen. Stored snapshots are loaded into a
 * cache keyed by Id. That cache's change stream, a search text provider, a predicate derived from
 * the optional snapshot filter and a sorter are passed to LiteSnapshotListHelpers.BuildList, which
 * creates the rows through LiteSnapshotViewModelFactory. Both sorters take the same settings slot
 * and use LastAccessDate as their default key. An emptiness flag is derived from the resulting
 * collection.
 */
using System;
using System.Collections;
using DynamicData;
using JetBrains.Annotations;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.Common.Util.ViewModel.Sorting;
using JetBrains.DotTrace.Features.OpenSnapshotDialog;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Lite
{
  public static class DotTraceSnapshotListHelpers
  {
    /// <summary>
    /// Slot name passed with the live settings to both sorters.
    /// </summary>
    private const string SettingsSlot = "RecentSnapshotList";
    /// <summary>
    /// Descending keys compare r against l, so larger values come first. For example, items
    /// accessed at 10:00 and 12:00 give Compare(12:00, 10:00) &gt; 0 for the 10:00 item, so the
    /// 12:00 item sorts first. Name is ascending and compares NameWithIcon through
    /// Comparer.Default, which falls back to SnapshotWithIconViewModel's own CompareTo.
    /// </summary>
    private static SorterVm<SnapshotSortKey, DotTraceLiteRecentSnapshotViewModel> CreateLiteSorter([NotNull] ProfilerProductSettings settings)
    {
      if (settings == null) throw new ArgumentNullException("settings");
      return new SorterVm<SnapshotSortKey, DotTraceLiteRecentSnapshotViewModel>(settings.LiveSettings, SettingsSlot)
        .WithDescKey(SnapshotSortKey.LastAccessDate, (l, r) => Comparer.Default.Compare(r.LastAccessDate.Value, l.LastAccessDate.Value))
        .WithAscKey(SnapshotSortKey.Name, (l, r) => Comparer.Default.Compare(l.NameWithIcon, r.NameWithIcon))
        .WithDescKey(SnapshotSortKey.Duration, (l, r) => Comparer.Default.Compare(r.Duration, l.Duration))
        .WithDescKey(SnapshotSortKey.CreatedDate, (l, r) => Comparer.Default.Compare(r.CreationDate, l.CreationDate))
        .WithDescKey(SnapshotSortKey.Size, (l, r) => Comparer.Default.Compare(r.Size.Value, l.Size.Value))
        .InitializeUsingDefault(SnapshotSortKey.LastAccessDate);
    }

    /// <summary>
    /// Same keys, directions and default as the lite sorter, but for generic snapshot view models,
    /// comparing the underlying values directly and names with current-culture rules.
    /// </summary>
    public static SorterVm<SnapshotSortKey, ISnapshotVm<DotTraceSnapshotModel>> CreateSorter([NotNull] ProfilerProductSettings settings)
    {
      if (settings == null) throw new ArgumentNullException("settings");
      return new SorterVm<SnapshotSortKey, ISnapshotVm<DotTraceSnapshotModel>>(settings.LiveSettings, SettingsSlot)
        .WithDescKey(SnapshotSortKey.LastAccessDate, (l, r) => r.LastAccessDate.Value.CompareTo(l.LastAccessDate.Value))
        .WithAscKey(SnapshotSortKey.Name, (l, r) => string.Compare(l.Name.Value, r.Name.Value, StringComparison.CurrentCulture))
        .WithDescKey(SnapshotSortKey.Duration, (l, r) => r.Model.Duration.CompareTo(l.Model.Duration))
        .WithDescKey(SnapshotSortKey.CreatedDate, (l, r) => r.CreationDate.CompareTo(l.CreationDate))
        .WithDescKey(SnapshotSortKey.Size, (l, r) => r.Size.Value.CompareTo(l.Size.Value))
        .InitializeUsingDefault(SnapshotSortKey.LastAccessDate);
    }

    public static DotTraceLiteRecentSnapshotListViewModel BuildLiteListViewModel(Lifetime lifetime,
                                                                                 [NotNull] ProfilerProductSettings settings,
                                                                                 IRecentSnapshotsStorage snapshotsCollection,
                                                                                 [NotNull] IAsyncAppIconExtractor iconExtractor,
                                                                                 IDataController<IDotTraceLiteRecentSnapshotFacade> selection,
                                                                                 [CanBeNull] IDataProvider<SnapshotFilter> snapshotFilter)
    {
      // Keyed by Id, so a loaded snapshot whose Id is already cached replaces that entry instead
      // of adding a second row.
      var hasBeenShownSnapshots = new SourceCache<ILiveRecentSnapshot, string>(d => d.Id);
      hasBeenShownSnapshots.AddOrUpdate(snapshotsCollection.LoadStoredSnapshots());

      // search
      var search = DataProviders.Create(string.Empty);

      // sorting
      var sorter = CreateLiteSorter(settings);

      var filter = (snapshotFilter ?? DataProviders.Null<SnapshotFilter>()).Transform(filter =>
        {
          // A new predicate is built for each filter value. Null snapshots and those with
          // ShowInList false are dropped first. With no filter every other snapshot is kept;
          // otherwise excluded index paths are dropped and the profiling type is matched against
          // AllowedType.
          Func<ILiveRecentSnapshot, bool> func = sn =>
            {
              if (sn == null) return false;
              if (!sn.ShowInList.Value) return false;
              if (filter == null) return true;
              if (filter.IsSnapshotExcluded(sn.IndexFilePath.Value)) return false;
              switch (filter.AllowedType)
              {
                case SnapshotType.All:
                  return true;
                case SnapshotType.Sampling:
                  return sn.GetProfilingType() == ProfileType.Sampling;
                // TimeBased accepts tracing and line-by-line snapshots. Timeline and Monitoring
                // snapshots pass only when AllowedType is All.
                case SnapshotType.TimeBased:
                  var type = sn.GetProfilingType();
                  return type == ProfileType.Tracing || type == ProfileType.LineByLine;
                // An unknown AllowedType throws when the predicate is evaluated, not when it is
                // built.
                default:
                  throw new ArgumentOutOfRangeException("AllowedType", filter.AllowedType, null);
              }
            };
          return func;
        });

      // The factory keeps the list lifetime and uses it for icon requests.
      var viewModelFactory = new LiteSnapshotViewModelFactory(lifetime, iconExtractor);

      var snapshots = LiteSnapshotListHelpers.BuildList(lifetime, hasBeenShownSnapshots.Connect(), viewModelFactory,
        filter, null, search, sorter);

      // aggregate
      var noSnapshots = snapshots.AsDataProviderCollectionChanged().Transform(t => t.IsEmpty());

      return new DotTraceLiteRecentSnapshotListViewModel(snapshots, noSnapshots, search, sorter, selection);
    }
  }
}
