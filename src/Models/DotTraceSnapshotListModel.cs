/*
 * Supplies the recent-snapshot list with dotTrace snapshot models. The base class calls the two
 * factory methods, one for regular entries and one for temporary ones.
 */
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.dotTrace.Home.Presentation.Models
{
  public class DotTraceSnapshotListModel : RecentSnapshotListModelBase<DotTraceSnapshotModel>
  {
    /// <summary>
    /// Used only to build regular snapshot models; temporary models are created without it.
    /// </summary>
    private readonly IAsyncAppIconExtractor myIconExtractor;

    public DotTraceSnapshotListModel(Lifetime lifetime,
      [NotNull] IDialogService dialogService,
      [NotNull] IRecentSnapshotsCollection snapshotsCollection,
      [NotNull] IThreading threading,
      [NotNull] IMenuItemInitializer initializer,
      [NotNull] IAsyncAppIconExtractor iconExtractor)
      : base(lifetime, dialogService, snapshotsCollection, threading, initializer)
    {
      myIconExtractor = iconExtractor;
    }

    protected override DotTraceSnapshotModel CreateSnapshotModel(ILiveRecentSnapshot snapshot)
    {
      // The model is tied to the snapshot's own lifetime rather than to the list's.
      return new DotTraceSnapshotModel(snapshot.Lifetime, myIconExtractor, snapshot);
    }

    protected override DotTraceSnapshotModel CreateTempSnapshotModel(ILiveRecentSnapshot snapshot)
    {
      // The temporary model copies the snapshot's current values instead of going through the base
      // setup.
      return new DotTraceTempSnapshotModel(snapshot);
    }
  }
}
