// Stand-in for the profiler home host's scoping contracts (the host cannot be had here).
using System.Collections.Generic;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.Profiler.Home.Presentation.Assembler.Scoping
{
  /// <summary>
  /// Every instance registered for T; the container supplies it.
  /// </summary>
  public interface IAllRegisteredInstances<out T> : IEnumerable<T>
  {
  }

  /// <summary>
  /// The host's profiling scope: builds the profiling menu item from what the module registers.
  /// </summary>
  public interface IProfileItemScope
  {
    IMenuItem CreateMenuItem();
  }

  /// <summary>
  /// The host's snapshots scope: builds the Snapshots and Settings menu items.
  /// </summary>
  public interface ISnapshotsItemScope
  {
    IMenuItem CreateSnapshotsMenuItem();
    IMenuItem CreateSettingsMenuItem();
  }
}
