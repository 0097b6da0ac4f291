/*
 * Options view model for Unix timeline profiling that offers only the TPL events switch under
 * CollectMore.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.ViewModel;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Common.Util.DataPipes;

using JetBrains.Profiler.Home.Presentation.Common;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class TimelineUnixProfilingTypeOptionsVm : ProfilingTypeOptionsBaseVm
  {
    public TimelineUnixProfilingTypeOptionsVm(Lifetime lifetime, 
                                              [NotNull] NetUnixTimelineProfilingType model,
                                              [NotNull] NetTimelineUiState uiState)
    {
      // The TPL events flag is tied to saved UI state for the lifetime, and its enabled state is
      // read once from the model. No debug output notifier is given, so
      // CollectMore.CollectDebugOutput is null.
      CollectMore = new CollectMoreVm(model.CollectTPLEvents.InjectUiState(uiState.CollectTPLEvents, lifetime).PublishWriteable(), model.CollectTPLEnabled, null);
    }

    public CollectMoreVm CollectMore { get; set; }
  }
}
