/*
 * Abstract base for the main profiling content view model. It keeps the start-profiling view model
 * and implements the interface's two commands by forwarding them: the start command comes from
 * StartProfiling, and the host and core options command comes from the core host options view
 * model.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;
using JetBrains.Common.Util;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  public abstract class ProfilingMainContentVmBase : IProfilingMainContentVm
  {
    private readonly ICoreHostOptionsVm myCoreHostOptions;

    protected ProfilingMainContentVmBase([NotNull] ICoreHostOptionsVm coreHostOptionsVm,
                                         [NotNull] IStartProfilingVm startProfiling)
    {
      // Both arguments are checked once here, and the readonly storage means the forwarding
      // members always read the objects set at construction.
      myCoreHostOptions = coreHostOptionsVm ?? throw new ArgumentNullException("coreHostOptionsVm");
      StartProfiling = startProfiling ?? throw new ArgumentNullException("startProfiling");
    }

    [NotNull] public IStartProfilingVm StartProfiling { get; }

    ICommandContainer IProfilingMainContentVm.EditHostAndCoreOptionsCommand =>
      myCoreHostOptions.EditHostAndCoreOptionsCommand;

    ICommand IProfilingMainContentVm.StartProfilingCommand => StartProfiling.StartProfilingCommand;
  }
}
