/*
 * Options view model for Mono timeline profiling on Unix; it adds no members, so a view bound to
 * it sees only the inherited ControlProfiling.
 */
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class MonoTimelineUnixProfilingTypeOptionsVm : ProfilingTypeOptionsBaseVm
  {
    public MonoTimelineUnixProfilingTypeOptionsVm(Lifetime lifetime, 
                                                  [NotNull] MonoUnixTimelineProfilingType model,
                                                  [NotNull] MonoTimelineUiState uiState)
    {
    }
  }
}
