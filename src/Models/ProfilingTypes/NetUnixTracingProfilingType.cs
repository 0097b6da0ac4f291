/*
 * Unix tracing profiling type. All its behaviour comes from the tracing base.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetUnixTracingProfilingType : NetTracingProfilingTypeBase {
    public NetUnixTracingProfilingType() : base() {
    }
  }
}
