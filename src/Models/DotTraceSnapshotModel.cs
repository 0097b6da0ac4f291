/*
 * Wraps recent snapshots as list-row models and tags each one with the profiling type derived from
 * its saved configuration. The regular model lets the base class set up its data from the live
 * snapshot. The temporary model fills the same properties itself, copying current values into new
 * providers, except Size, which is converted from the snapshot's own source. GetProfilingType maps
 * the configuration info to a ProfileType, or to null.
 */
using JetBrains.Annotations;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.Models
{
  public class DotTraceSnapshotModel : RecentSnapshotModelBase
  {
    /// <summary>
    /// Lets the temporary subclass skip the base setup and assign its properties itself.
    /// </summary>
    protected DotTraceSnapshotModel()
    {
    }

    public DotTraceSnapshotModel(Lifetime lifetime,
      [NotNull] IAsyncAppIconExtractor iconExtractor,
      [NotNull] ILiveRecentSnapshot snapshot) : base(lifetime, iconExtractor, snapshot)
    {
      ProfilingType = snapshot.GetProfilingType();
    }

    public ProfileType? ProfilingType { get; protected set; }
  }

  public class DotTraceTempSnapshotModel : DotTraceSnapshotModel
  {
    public DotTraceTempSnapshotModel(
      [NotNull] ILiveRecentSnapshot snapshot)
    {
      Assertion.NotNull(snapshot, nameof(snapshot));
      Snapshot = snapshot;
      Id = snapshot.Id;
      // These hold copies of the values, so later renames or favorite changes on the snapshot do
      // not show up here.
      Name = DataProviders.Create(snapshot.Name.Value);
      IsFavorite = DataProviders.Create(snapshot.IsFavorite.Value);
      IsChecked = DataProviders.Create(false);
      IsTemporary = DataProviders.Create(snapshot.IsTemporary.Value);
      CreationDate = snapshot.StartTimeUtc;
      LastAccessDate = DataProviders.Create(snapshot.LastAccessDate.Value);
      ProfilingType = snapshot.GetProfilingType();
      // For example, a start of 10:00:00 and an end of 10:00:30 give a 30-second duration.
      Duration = snapshot.EndTimeUtc - snapshot.StartTimeUtc;
      Size = snapshot.Size.ToDataProvider();
    }
  }

  public static class DotTraceSnapshotModelEx
  {
    public static ProfileType? GetProfilingType(this IRecentSnapshot snapshot)
    {
      // Without a configuration the type is unknown, and the method returns null.
      if (snapshot.Configuration == null)
        return null;

      switch (snapshot.Configuration.Info)
      {
        // Timeline info covers two types: monitoring configurations map to Monitoring, and all
        // others map to Timeline.
        case TimelineInfo _:
          return snapshot.Configuration.IsMonitoringConfiguration()
              ? ProfileType.Monitoring
              : ProfileType.Timeline;
        case PerformanceInfo performanceInfo:
          switch (performanceInfo.MeasureType)
          {
            case MeasureType.Sampling:
              return ProfileType.Sampling;
            case MeasureType.Tracing:
              return ProfileType.Tracing;
            case MeasureType.LineByLine:
              return ProfileType.LineByLine;
          }
          
          // Any other measure type, like any other info kind, falls through to null.
          break;
      }

      return null;
    }
  }
}
