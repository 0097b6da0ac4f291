/*
 * Wraps the recent-snapshot list and its sorter, emptiness flag, filter text and selection for
 * binding. The constructor republishes the incoming providers and controllers as notifiers; the
 * writeable ones write back to the same controllers. Search is an event handler that writes the
 * search value straight into the filter controller, so FilterString reflects it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Application.UI.Controls.Misc;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel.Sorting;
using JetBrains.DataFlow;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Lite
{
  public class DotTraceLiteRecentSnapshotListViewModel : INotifyPropertyChanged
  {
    public DotTraceLiteRecentSnapshotListViewModel(IEnumerable<DotTraceLiteRecentSnapshotViewModel> snapshotsList,
      IDataProvider<bool> isEmpty, IDataController<string> filter, ISorter<SnapshotSortKey> sorter,
      IDataController<IDotTraceLiteRecentSnapshotFacade> selection)
    {
      Sorter = sorter;
      SnapshotsList = snapshotsList;
      // Selection is republished as writeable, so setting SelectedSnapshot from the view writes
      // back into the caller's selection controller.
      SelectedSnapshot = selection.PublishWriteable();
      IsEmpty = isEmpty.Publish();
      FilterString = filter.PublishWriteable();
      // The sender argument is ignored; only the event's Value reaches the filter.
      Search = (_, args) => { filter.Value = args.Value; };
    }

    public ISorter<SnapshotSortKey> Sorter { get; }

    public IEnumerable<DotTraceLiteRecentSnapshotViewModel> SnapshotsList { get; }

    public IDataNotifier<bool> IsEmpty { get; }
    public IWriteableDataNotifier<IDotTraceLiteRecentSnapshotFacade> SelectedSnapshot { get; }
    public SearchModelEventHandler Search { get; }
    public IWriteableDataNotifier<string> FilterString { get; }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
