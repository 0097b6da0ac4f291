/*
 * Windows sampling profiling type with one in-memory switch, off at start, matching the default in
 * NetSamplingSettingsKey.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetWinSamplingProfilingType : NetSamplingProfilingTypeBase {
    /// <summary>
    /// Created through the protected constructor, which subclasses can also call for their own
    /// instances.
    /// </summary>
    public static readonly IProfilingType Instance = new NetWinSamplingProfilingType();

    protected NetWinSamplingProfilingType() {
      UseStackWalkSyncOnWindows = DataProviders.Create(false);
    }

    public IDataController<bool> UseStackWalkSyncOnWindows {
      get;
      set;
    }
  }
}
