/*
 * Common base for profiling option view models; it carries only ControlProfiling, which is
 * settable inside the assembly.
 */
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public abstract class ProfilingTypeOptionsBaseVm : IProfilingTypeOptionsVm, IViewModel
  {
    public ControlProfilingVm ControlProfiling { get; internal set; }

    protected ProfilingTypeOptionsBaseVm()
    {
    }
  }
}
