/*
 * Exposes one recent snapshot as a bindable row and as data for filtering and selection. Public
 * properties hand the view objects for the name-and-icon and creation-date view models. Explicit
 * interface members unwrap them: the raw DateTime and the current name string for filtering, and
 * the current index file path for the selection facade. The file-exists sink is built from a
 * constant true provider rather than from any file check.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel.Helpers;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels.Lite;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Lite
{
  public class DotTraceLiteRecentSnapshotViewModel : IFilterableSnapshot, IDotTraceLiteRecentSnapshotFacade,
    INotifyPropertyChanged
  {
    private readonly HumanReadableDateAndTimeViewModel myCreationDate;
    /// <summary>
    /// Read through the facade each time it is asked, so callers get the path's current value
    /// rather than one captured at construction.
    /// </summary>
    private readonly JetBrains.DataFlow.IProperty<FileSystemPath> mySnapshotIndexFilePath;
    private readonly SnapshotWithIconViewModel myNameWithIcon;

    public DotTraceLiteRecentSnapshotViewModel(SnapshotWithIconViewModel nameWithIcon,
      IDataNotifier<bool> isTemporary,
      IDataNotifier<object> lastAccessDate, object profilingTypeIcon, object duration,
      HumanReadableDateAndTimeViewModel creationDate, IDataNotifier<object> size,
      JetBrains.DataFlow.IProperty<FileSystemPath> snapshotIndexFilePath)
    {
      myNameWithIcon = nameWithIcon;
      IsTemporary = isTemporary;
      LastAccessDate = lastAccessDate;
      ProfilingTypeIcon = profilingTypeIcon;
      Duration = duration;
      myCreationDate = creationDate;
      mySnapshotIndexFilePath = snapshotIndexFilePath;
      Size = size;
      FileExistsSink = DataProviders.True.ToSinkForever();
    }

    public object NameWithIcon => myNameWithIcon;
    public IDataNotifier<bool> IsTemporary { get; }
    public IDataNotifier<object> LastAccessDate { get; }
    public object ProfilingTypeIcon { get; }
    public object Duration { get; }
    public object CreationDate => myCreationDate;
    public IDataSink<bool> FileExistsSink { get; }
    public IDataNotifier<object> Size { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    DateTime IFilterableSnapshot.CreationDate => myCreationDate.RawDateTime;

    /// <summary>
    /// Reads the name property's current Value, so filtering follows renames.
    /// </summary>
    string IFilterableSnapshot.Name => myNameWithIcon.Name.Value;

    FileSystemPath IDotTraceLiteRecentSnapshotFacade.SnapshotIndexFilePath => mySnapshotIndexFilePath.Value;
  }
}
