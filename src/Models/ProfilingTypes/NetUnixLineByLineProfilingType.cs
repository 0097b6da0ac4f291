/*
 * Unix line-by-line profiling type. It adds nothing, but has its own visitor overload.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetUnixLineByLineProfilingType : NetLineByLineProfilingTypeBase {
    public NetUnixLineByLineProfilingType() : base() {
    }
  }
}
