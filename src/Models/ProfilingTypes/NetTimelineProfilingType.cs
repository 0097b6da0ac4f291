/*
 * Holds the options for a .NET timeline profiling session as bool data controllers. TPL events and
 * debug output are collected by default, while native allocations and PDB loading are off.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
  public class NetTimelineProfilingType : IProfilingType
  {
    public NetTimelineProfilingType()
    {
      CollectNativeAllocations = DataProviders.Create(false);
      CollectTPLEvents = DataProviders.Create(true);
      CollectDebugOutput = DataProviders.Create(true);
      LoadPdb = DataProviders.Create(false);
    }

    /// <summary>
    /// Mono timeline also returns Timeline, so callers cannot tell the two apart by this value.
    /// </summary>
    public ProfileType Type => ProfileType.Timeline;

    public IDataController<bool> CollectNativeAllocations { get; }

    public IDataController<bool> CollectTPLEvents { get; }

    public IDataController<bool> CollectDebugOutput { get; }

    public IDataController<bool> LoadPdb { get; }
  }
}
