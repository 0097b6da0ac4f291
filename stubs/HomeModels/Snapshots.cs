// Stand-in for the profiler home host's recent snapshot models: one row model per stored snapshot (the host cannot be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Profiler.Home.Presentation.Models
{
  /// <summary>
  /// A row of the recent snapshot list.
  /// </summary>
  public interface ISnapshotModel
  {
  }

  /// <summary>
  /// A stored snapshot as a row: its live values, read from the snapshot.
  /// </summary>
  public abstract class RecentSnapshotModelBase : ISnapshotModel
  {
    /// <summary>
    /// For rows that fill every value themselves.
    /// </summary>
    protected RecentSnapshotModelBase()
    {
    }

    protected RecentSnapshotModelBase(Lifetime lifetime, [NotNull] IAsyncAppIconExtractor iconExtractor,
      [NotNull] ILiveRecentSnapshot snapshot)
    {
      if (iconExtractor == null) throw new ArgumentNullException(nameof(iconExtractor));
      Snapshot = snapshot ?? throw new ArgumentNullException(nameof(snapshot));
      Id = snapshot.Id;
      Name = snapshot.Name.ToDataProvider();
      IsFavorite = snapshot.IsFavorite.ToDataController(lifetime);
      IsChecked = DataProviders.Create(false);
      IsTemporary = snapshot.IsTemporary.ToDataProvider();
      CreationDate = snapshot.StartTimeUtc;
      LastAccessDate = snapshot.LastAccessDate.ToDataProvider();
      Duration = snapshot.EndTimeUtc - snapshot.StartTimeUtc;
      Size = snapshot.Size.ToDataProvider();
      Icon = iconExtractor.GetAppIcon(lifetime, snapshot);
    }

    public ILiveRecentSnapshot Snapshot { get; protected set; }
    public string Id { get; protected set; }
    public IDataProvider<string> Name { get; protected set; }
    public IDataController<bool> IsFavorite { get; protected set; }
    public IDataController<bool> IsChecked { get; protected set; }
    public IDataProvider<bool> IsTemporary { get; protected set; }
    public DateTime CreationDate { get; protected set; }
    public IDataProvider<DateTime> LastAccessDate { get; protected set; }
    public TimeSpan Duration { get; protected set; }
    public IDataProvider<long> Size { get; protected set; }
    public IDataProvider<IconId> Icon { get; protected set; }
    public FileSystemPath IndexFile => Snapshot.IndexFilePath.Value;
  }

  /// <summary>
  /// The stored snapshots as rows: a row per snapshot, made by the subclass (a lighter one for
  /// temporary snapshots) and kept while the snapshot stays in the collection.
  /// </summary>
  public abstract class RecentSnapshotListModelBase<T> : ISnapshotListModel where T : RecentSnapshotModelBase
  {
    private readonly Dictionary<string, T> myModels = new Dictionary<string, T>();

    protected RecentSnapshotListModelBase(Lifetime lifetime, [NotNull] IDialogService dialogService,
      [NotNull] IRecentSnapshotsCollection snapshotsCollection, [NotNull] IThreading threading,
      [NotNull] IMenuItemInitializer initializer)
    {
      if (snapshotsCollection == null) throw new ArgumentNullException(nameof(snapshotsCollection));
      Models = snapshotsCollection.Snapshots.Transform(snapshots => (IEnumerable<T>) BuildModels(snapshots));
    }

    public IDataProvider<IEnumerable<T>> Models { get; }

    public IDataProvider<IEnumerable<ISnapshotModel>> Snapshots => Models;

    protected abstract T CreateSnapshotModel(ILiveRecentSnapshot snapshot);

    protected abstract T CreateTempSnapshotModel(ILiveRecentSnapshot snapshot);

    private IReadOnlyList<T> BuildModels(IEnumerable<ILiveRecentSnapshot> snapshots)
    {
      var current = (snapshots ?? Enumerable.Empty<ILiveRecentSnapshot>()).ToList();
      foreach (var gone in myModels.Keys.Except(current.Select(snapshot => snapshot.Id)).ToList())
        myModels.Remove(gone);
      return current.Select(snapshot =>
      {
        if (!myModels.TryGetValue(snapshot.Id, out var model))
          myModels[snapshot.Id] = model = snapshot.IsTemporary.Value ? CreateTempSnapshotModel(snapshot) : CreateSnapshotModel(snapshot);
        return model;
      }).ToList();
    }
  }
}
