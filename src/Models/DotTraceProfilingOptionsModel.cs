/*
 * Builds the reactive options that the profiling setup view binds to: the offered profiling types,
 * the chosen type, whether collection starts at launch, and the meter kinds for the chosen type.
 * Offered types are recomputed from the selected profile target, and meter kinds from the selected
 * profiling type, so each list follows its input as it changes.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;


namespace JetBrains.dotTrace.Home.Presentation.Models
{
  public class DotTraceProfilingOptionsModel : ProfilingOptionsModelBase
  {
    public DotTraceProfilingOptionsModel(Lifetime lifetime, [NotNull] ProfileTargetSelector profileTarget,
      [NotNull] IDotTraceProfilingConfiguration profilingConfiguration, [NotNull] HostInfo hostInfo,
      [NotNull] IThreading threading, [NotNull] ISettingsFactory iuiStateFactory,
      [NotNull] ICoreHostOptionsProvider coreHostOptionsProvider,
      [CanBeNull] ISupportedProfilingTypes supportedProfilingTypes) :
      base(lifetime, threading, profileTarget, hostInfo, iuiStateFactory, coreHostOptionsProvider)
    {
      if (profilingConfiguration == null)
        throw new ArgumentNullException(nameof(profilingConfiguration));

      // Without a supported-types source, DataProviders.Null is combined instead, so the
      // configuration alone decides the types.
      var supportedTypesProvider = supportedProfilingTypes?.SupportedModes ?? DataProviders.Null<IEnumerable<IProfilingType>>();
      
      // A non-null restriction list replaces the configuration's types for the target; only a null
      // one lets GetProfilingTypes(target) decide.
      ProfilingTypes = profileTarget.SelectedProfileTarget.Combine(supportedTypesProvider,
        (target, restrictions) => restrictions ?? profilingConfiguration.GetProfilingTypes(target));
      // No profiling type is chosen at first; MeterKinds is derived from this controller through
      // TransformSafe, so it changes with the selection.
      SelectedProfilingType = DataProviders.Create((IProfilingType) null);
      CollectFromStart = DataProviders.Create(true);
      MeterKinds = SelectedProfilingType.TransformSafe(profilingConfiguration.GetMeterKinds);
      SelectedMeterKind = DataProviders.Create(default(JetBrains.Profiler.Windows.Info.MeterKind));
    }

    public IDataProvider<IEnumerable<IProfilingType>> ProfilingTypes { get; }
    public IDataController<IProfilingType> SelectedProfilingType { get; }
    public IDataController<bool> CollectFromStart { get; }
    public IDataProvider<IEnumerable<JetBrains.Profiler.Windows.Info.MeterKind>> MeterKinds { get; }
    public IDataController<JetBrains.Profiler.Windows.Info.MeterKind> SelectedMeterKind { get; }
  }
}
