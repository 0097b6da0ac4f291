// Stand-in for the profiler's product zones and its session usage-statistics providers; the profiler cannot be had here.
using System;

namespace JetBrains.DotTrace.DataStructures.Zones
{
  public interface IDotTraceZone
  {
  }
}

namespace JetBrains.DotTrace.DalInterface.Common
{
  public interface IDotTraceStatisticsZone
  {
  }
}

namespace JetBrains.Profiler.InternalLauncher
{
  public interface IInternalLauncherZone
  {
  }

  public interface IViewerOpenerZone
  {
  }
}

namespace JetBrains.Profiler.Windows.Profiler.FUS
{
  /// <summary>
  /// The screen a profiling session was started from, as reported to usage statistics.
  /// </summary>
  public enum EntryPoint
  {
    Unknown,
    NotSelected,
    DotTraceGeneral,
    DotTraceUnity,
    DotTraceUnreal
  }
}

namespace JetBrains.DotTrace.Sessions.ShellComponents.FUS
{
  using JetBrains.Profiler.Windows.Profiler.FUS;

  /// <summary>
  /// Extra facts about the starting session; the session launcher puts them into the snapshot record.
  /// Knows nothing by itself: a product's holder records the template and entry point.
  /// </summary>
  public class ProfilingSessionExtraInfoProvider
  {
    public virtual Type GetUsedTemplate() => null;

    public virtual EntryPoint GetEntryPoint() => EntryPoint.Unknown;
  }
}
