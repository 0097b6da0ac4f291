/*
 * Holds the timeline options shared by the settings-bound UI states as controllers with protected
 * setters, so only subclasses assign them. A subclass instance built with its parameterless
 * constructor leaves all five null.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models {
  public class TimelineUiStateBase {
    public IDataController<int> SamplingRate {
      get;
      protected set;
    }

    public IDataController<bool> CollectNativeAllocations {
      get;
      protected set;
    }

    public IDataController<bool> IsSampleAllocationsIn {
      get;
      protected set;
    }

    public IDataController<int> SampleAllocationsIn {
      get;
      protected set;
    }

    public IDataController<bool> CollectUnreleasedAllocations {
      get;
      protected set;
    }
  }
}
