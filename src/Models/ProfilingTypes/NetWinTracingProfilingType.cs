namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  /// <summary>
  /// Windows tracing mode; options come from the base class.
  /// </summary>
  public class NetWinTracingProfilingType : NetTracingProfilingTypeBase {
    public NetWinTracingProfilingType() : base() {
    }
  }
}
