// Stand-in for the profiler home host's start-screen options and their remembered state (the host cannot be had here).
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.Profiler.Home.Presentation.Models
{
  public interface IProfilingOptionsModel
  {
    IDataController<ControlKind> ProfilingControlMode { get; }
  }

  /// <summary>
  /// The options every profiler shares: which process of the target to profile and who controls
  /// data collection.
  /// </summary>
  public abstract class ProfilingOptionsModelBase : IProfilingOptionsModel
  {
    protected ProfilingOptionsModelBase(Lifetime lifetime, [NotNull] IThreading threading,
      [NotNull] ProfileTargetSelector profileTarget, [NotNull] HostInfo hostInfo,
      [NotNull] ISettingsFactory uiStateFactory, [NotNull] ICoreHostOptionsProvider coreHostOptionsProvider)
    {
      if (profileTarget == null) throw new ArgumentNullException(nameof(profileTarget));
    }

    /// <summary>
    /// Name of the child process to profile; null means the started process itself.
    /// </summary>
    public IDataController<string> SelectedProcessFilter { get; } = DataProviders.Create<string>(null);
    public IList<string> ProcessFilters { get; } = new List<string>();
    public IDataController<bool> IsProcessFiltersEnabled { get; } = DataProviders.Create(false);
    public IDataController<ControlKind> ProfilingControlMode { get; } = DataProviders.Create(ControlKind.Auto);
  }

  /// <summary>
  /// The remembered start-screen choices the host itself restores.
  /// </summary>
  public interface IProfilingUiState
  {
    IDataController<ControlKind> SelectedControlKind { get; }
  }

  /// <summary>
  /// Subclasses bind each value to their settings file; unbound values stay null.
  /// </summary>
  public abstract class ProfilingUiStateBase : IProfilingUiState
  {
    public IDataController<string> SelectedRunConfig { get; protected set; }
    public IDataController<string> SelectedProcessName { get; protected set; }
    public IDataController<string> SelectedProfileTargetType { get; protected set; }
    public IDataController<string> SelectedProcessFilter { get; protected set; }
    public IDataController<ControlKind> SelectedControlKind { get; protected set; }
  }
}
