/*
 * Unix sampling profiling type with no options. Callers can share the single static Instance.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetUnixSamplingProfilingType : NetSamplingProfilingTypeBase {
    public static readonly IProfilingType Instance = new NetUnixSamplingProfilingType();

    public NetUnixSamplingProfilingType() : base() {
    }
  }
}
