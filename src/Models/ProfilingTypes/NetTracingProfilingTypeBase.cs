/*
 * Base for tracing profiling types. It starts inlining on and HighAccuracy off in in-memory
 * controllers, and Type is fixed at Tracing.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public abstract class NetTracingProfilingTypeBase : IProfilingType {
    protected NetTracingProfilingTypeBase() {
      EnableInlining = DataProviders.Create(true);
      HighAccuracy = DataProviders.Create(false);
    }

    public ProfileType Type {
      get {
        return ProfileType.Tracing;
      }
    }

    /// <summary>
    /// Unlike the line-by-line base, both controllers have setters, so a caller may swap in a
    /// different controller after construction.
    /// </summary>
    public IDataController<bool> EnableInlining {
      get;
      set;
    }

    public IDataController<bool> HighAccuracy {
      get;
      set;
    }
  }
}
