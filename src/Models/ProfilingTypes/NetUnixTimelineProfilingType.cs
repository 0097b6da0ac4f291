/*
 * Unix timeline profiling type, offered as two shared instances that differ only in
 * CollectTPLEnabled. The private constructor makes these the only instances.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Interop;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetUnixTimelineProfilingType : IProfilingType, ISupportTPLEvents {
    /// <summary>
    /// Built once at type initialization: the fixed sentence ending "not yet supported on ",
    /// followed by the current OS display name and a period.
    /// </summary>
    public static readonly string ApiControlModeDisabled =
      "Controlling a Timeline profiling session via API is not yet supported on " +
      OsHelpers.GetOsDisplayName() + ".";
    public static readonly IProfilingType Instance = new NetUnixTimelineProfilingType(true);
    public static readonly IProfilingType InstanceDisabledTpl = new NetUnixTimelineProfilingType(false);

    /// <summary>
    /// The flag only sets CollectTPLEnabled; CollectTPLEvents starts at true in both instances.
    /// </summary>
    private NetUnixTimelineProfilingType(bool enableTplEvents) {
      CollectTPLEvents = DataProviders.Create(true);
      CollectTPLEnabled = enableTplEvents;
    }

    public ProfileType Type {
      get {
        return ProfileType.Timeline;
      }
    }

    public bool CollectTPLEnabled {
      get;
    }

    public IDataController<bool> CollectTPLEvents {
      get;
    }
  }
}
