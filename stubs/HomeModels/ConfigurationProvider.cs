// Stand-in for the profiler home host's configuration provider base (the host cannot be had here).
using System;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.Profiler.Home.Presentation.Services
{
  /// <summary>
  /// The configuration to launch: the selected target on the current host, collected as the
  /// subclass's info says.
  /// </summary>
  public abstract class ProfileConfigurationProviderBase : IProfileConfigurationProvider
  {
    private readonly ProfileTargetSelector myTarget;
    private readonly IHostProvider myHostProvider;

    protected ProfileConfigurationProviderBase(Lifetime lifetime, [NotNull] ProfileTargetSelector target,
      [NotNull] IHostProvider hostProvider, [NotNull] ProfilingOptionsModelBase profilingOptions,
      [NotNull] ICoreHostOptionsProvider coreHostOptionsProvider,
      [NotNull] IProfileTargetElevationManager profileTargetElevationManager)
    {
      myTarget = target ?? throw new ArgumentNullException(nameof(target));
      myHostProvider = hostProvider ?? throw new ArgumentNullException(nameof(hostProvider));
    }

    protected abstract IInfo GetInfo();

    public ProfileConfiguration GetProfileConfiguration()
    {
      var target = myTarget.SelectedProfileTarget.Value ?? throw new InvalidOperationException("No profiling target is selected.");
      return new ProfileConfiguration { Target = target, Host = myHostProvider.Provider.Value, Info = GetInfo() };
    }
  }
}
