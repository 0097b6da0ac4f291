/*
 * Holds the options for a tracing profiling session, with inlining on and high accuracy off by
 * default.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
  public class NetTracingProfilingType : IProfilingType
  {
    public NetTracingProfilingType()
    {
      EnableInlining = DataProviders.Create(true);
      HighAccuracy = DataProviders.Create(false);
    }

    public ProfileType Type => ProfileType.Tracing;

    /// <summary>
    /// Unlike the other profiling types, these controllers have setters, so a caller can replace
    /// the controller object after construction.
    /// </summary>
    public IDataController<bool> EnableInlining { get; set; }

    public IDataController<bool> HighAccuracy { get; set; }
  }
}
