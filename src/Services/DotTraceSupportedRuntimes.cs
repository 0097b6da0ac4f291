/*
 * Reports the runtimes that can be profiled as one ClrEngine value combining the ClrNet,
 * ClrNetCore and Mono flags.
 */
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Windows.Argument;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class DotTraceSupportedRuntimes : ISupportedRuntimes
  {
    public ClrEngine GetSupportedRuntimes()
    {
      return ClrEngine.ClrNet | ClrEngine.ClrNetCore | ClrEngine.Mono;
    }
  }
}
