/*
 * Holds the options for a Mono timeline profiling session as bool data controllers, all off by
 * default. It reports the same Timeline type as NetTimelineProfilingType, so Type alone cannot
 * tell the two apart.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
  public class MonoTimelineProfilingType : IProfilingType
  {
    public MonoTimelineProfilingType()
    {
      EnableNativeProfiling = DataProviders.Create(false);
      CollectNativeAllocations = DataProviders.Create(false);
      LoadPdb = DataProviders.Create(false);
    }

    public ProfileType Type => ProfileType.Timeline;

    public IDataController<bool> EnableNativeProfiling { get; }

    public IDataController<bool> CollectNativeAllocations { get; }

    public IDataController<bool> LoadPdb { get; }
  }
}
