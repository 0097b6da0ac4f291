/*
 * Windows line-by-line profiling type. All its behaviour comes from the line-by-line base.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetWinLineByLineProfilingType : NetLineByLineProfilingTypeBase {
    public NetWinLineByLineProfilingType() : base() {
    }
  }
}
