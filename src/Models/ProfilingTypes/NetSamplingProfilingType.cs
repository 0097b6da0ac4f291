/*
 * Marks sampling profiling, which carries no options beyond its profile type.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
  public class NetSamplingProfilingType : IProfilingType
  {
    public ProfileType Type => ProfileType.Sampling;
  }
}
