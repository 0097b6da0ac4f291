/*
 * Base for timeline profiling types. It holds the sampling and allocation options in in-memory
 * controllers and fixes Type at Timeline.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public abstract class TimelineProfilingTypeBase : IProfilingType {
    protected TimelineProfilingTypeBase() {
      // Starting values are 1000, false, false, 0, false. They are set here, apart from the
      // persisted timeline keys, whose allocation defaults are true and 100.
      SamplingRate = DataProviders.Create(1000);
      CollectNativeAllocations = DataProviders.Create(false);
      IsSampleAllocationsIn = DataProviders.Create(false);
      SampleAllocationsIn = DataProviders.Create(0);
      CollectUnreleasedAllocations = DataProviders.Create(false);
    }

    public ProfileType Type {
      get {
        return ProfileType.Timeline;
      }
    }

    public IDataController<int> SamplingRate {
      get;
    }

    public IDataController<bool> CollectNativeAllocations {
      get;
    }

    public IDataController<bool> IsSampleAllocationsIn {
      get;
    }

    public IDataController<int> SampleAllocationsIn {
      get;
    }

    public IDataController<bool> CollectUnreleasedAllocations {
      get;
    }
  }
}
