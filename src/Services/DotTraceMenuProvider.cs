/*
 * Builds a fixed menu of six items once, in the constructor, from the profiling scope, the
 * snapshots scope and three view models. GetMenuItems then hands back that same set on every call.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class DotTraceMenuProvider : IMenuProvider
  {
    private readonly IMenuItem[] myMenuItems;

    public DotTraceMenuProvider(
      [NotNull] IProfileItemScope profilingScope,
      [NotNull] ISnapshotsItemScope snapshotsScope,
      [NotNull] DotTraceAboutVm aboutVm,
      [NotNull] DotTraceTutorialsVm tutorialsVm,
      [NotNull] OpenSnapshotVm openSnapshotVm)
    {
      if (profilingScope == null) throw new ArgumentNullException(nameof(profilingScope));
      if (snapshotsScope == null) throw new ArgumentNullException(nameof(snapshotsScope));
      if (aboutVm == null) throw new ArgumentNullException(nameof(aboutVm));

      // The array is filled in this order, and GetMenuItems returns it unchanged, so callers
      // enumerate the items in exactly this sequence.
      myMenuItems = new IMenuItem[]
      {
        profilingScope.CreateMenuItem(),
        snapshotsScope.CreateSnapshotsMenuItem(),
        snapshotsScope.CreateSettingsMenuItem(),
        aboutVm,
        tutorialsVm,
        openSnapshotVm
      };
    }

    public IEnumerable<IMenuItem> GetMenuItems()
    {
      // Returns the stored array itself rather than a new sequence, so every call yields the same
      // instance.
      return myMenuItems;
    }
  }
}
