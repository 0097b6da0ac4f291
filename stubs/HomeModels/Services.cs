// Stand-in for the profiler home host's services: start signal, host, runtimes, configuration (the host cannot be had here).
using System;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Argument;

namespace JetBrains.Profiler.Home.Presentation.Services
{
  /// <summary>
  /// Fired by the start command before a session starts: validation and statistics hook in here.
  /// </summary>
  public interface IStartProfilingSignal
  {
    IDataSignal BeforeProfilingSignal { get; }
  }

  public class StartProfilingSignal : IStartProfilingSignal
  {
    public IDataSignal BeforeProfilingSignal { get; } = DataProviders.CreateSignal();
  }

  /// <summary>
  /// Runtimes offered in the attach list.
  /// </summary>
  public interface ISupportedRuntimes
  {
    ClrEngine GetSupportedRuntimes();
  }

  /// <summary>
  /// Gives the configuration to launch for the current start-screen choices.
  /// </summary>
  public interface IProfileConfigurationProvider
  {
    ProfileConfiguration GetProfileConfiguration();
  }

  /// <summary>
  /// Options of the profiler core host; the host stand-in has none to add to a configuration.
  /// </summary>
  public interface ICoreHostOptionsProvider
  {
  }

  public class CoreHostOptionsProvider : ICoreHostOptionsProvider
  {
  }

  /// <summary>
  /// The host that profiling runs on; switching it (e.g. to a remote one) reaches every reader.
  /// </summary>
  public class HostProvider : IHostProvider
  {
    public HostProvider([NotNull] IHost host)
    {
      if (host == null) throw new ArgumentNullException(nameof(host));
      Provider = DataProviders.Create(host);
    }

    public IDataController<IHost> Provider { get; }

    IDataProvider<IHost> IHostProvider.Provider => Provider;
  }
}
