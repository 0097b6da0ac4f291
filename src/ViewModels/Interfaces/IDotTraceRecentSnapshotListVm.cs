/*
 * View model contract for the recent snapshot list, which also serves as a content menu item. It
 * exposes the total snapshot size and a writable filter string. For selection it offers an
 * observable selection, the single selected snapshot, the list of selected snapshots, an untyped
 * item collection, and flags for single or multiple selection. It also provides a sorter keyed by
 * SnapshotSortKey and commands that navigate to settings or profiling.
 */
using System.Collections;
using System.Windows.Input;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel.Commands;
using JetBrains.Common.Util.ViewModel.Sorting;
using JetBrains.DataFlow;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces
{
    public interface IDotTraceRecentSnapshotListVm : ISnapshotsMenuItem, IContentMenuItem
    {
        ICommand NavigateToSettingsCommand { get; }
        IDataNotifier<long> TotalSnapshotsSize { get; }
        IWriteableDataNotifier<string> FilterString { get; }
        
        IObservableSelectionVm<DotTraceSnapshotModel, ISnapshotVm<DotTraceSnapshotModel>, string> Selection { get; }
        IDataNotifier<ISnapshotVm<DotTraceSnapshotModel>> SelectedSnapshot { get; }
        ListEvents<ISnapshotVm<DotTraceSnapshotModel>> SelectedSnapshots { get; }

        IEnumerable SelectedItems { get; }
        IDataNotifier<bool> HasSingleSelected { get; }
        IDataNotifier<bool> HasMultiSelected { get; }

        ISorter<SnapshotSortKey> Sorter { get; }

        DelegateCommand NavigateToProfilingCommand { get; }
    }
}
