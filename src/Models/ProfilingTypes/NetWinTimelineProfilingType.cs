/*
 * Windows timeline profiling type. It inherits the sampling, allocation and symbol-path options
 * and adds two in-memory switches, both on at start.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetWinTimelineProfilingType : NativeTimelineProfilingType, ISupportTPLEvents, ISupportDebugOutput {
    public NetWinTimelineProfilingType(
      Lifetime lifetime,
      [NotNull] ProfilerProductSettings productSettings) : base(lifetime, productSettings) {
      CollectTPLEvents = DataProviders.Create(true);
      CollectDebugOutput = DataProviders.Create(true);
    }

    /// <summary>
    /// Fixed at true, unlike the Unix type, whose value depends on which shared instance is used.
    /// </summary>
    public bool CollectTPLEnabled {
      get {
        return true;
      }
    }

    public IDataController<bool> CollectTPLEvents {
      get;
    }

    public IDataController<bool> CollectDebugOutput {
      get;
    }
  }
}
