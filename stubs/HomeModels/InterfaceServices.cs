// Stand-in for the profiler home host's service contracts (the host cannot be had here).
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Host;

namespace JetBrains.Profiler.Home.Presentation.Interface.Services
{
  public interface IHostProvider
  {
    IDataProvider<IHost> Provider { get; }
  }

  /// <summary>
  /// Whether a profiling session is running.
  /// </summary>
  public interface IProfilingSession
  {
    IDataProvider<bool> IsActive { get; }
  }

  /// <summary>
  /// Decides whether a target must be started elevated; the host stand-in never elevates.
  /// </summary>
  public interface IProfileTargetElevationManager
  {
  }

  public class ProfileTargetElevationManager : IProfileTargetElevationManager
  {
  }
}
