/*
 * Pairs a profile type with a live flag that is true while that type is among the enabled
 * profiling types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces
{
  public class ProfilingTypeVm : IViewModel
  {
    public ProfilingTypeVm(ProfileType type, [NotNull] IDataProvider<IEnumerable<IProfilingType>> enabledTypes)
    {
      if (enabledTypes == null)
        throw new ArgumentNullException(nameof(enabledTypes));
      Type = type;

      // Recomputed whenever the enabled list changes. A null list gives false, because null ==
      // true is false. Otherwise the flag is true if any entry's Type matches.
      IsEnabled = enabledTypes
        .Transform(types => types?.Any(b => b.Type == Type) == true)
        .Publish();
    }

    public ProfileType Type { get; }
    public IDataNotifier<bool> IsEnabled { get; set; }
  }
}
