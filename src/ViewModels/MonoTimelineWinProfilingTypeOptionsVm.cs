/*
 * Options view model for Mono timeline profiling on Windows. All behaviour comes from
 * TimelineNativeProfilingTypeOptionsVm, which wires the sampling rate, the native allocation
 * switches and the symbol path dialog to the model and UI state.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Profiler.Host;

using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class MonoTimelineWinProfilingTypeOptionsVm : TimelineNativeProfilingTypeOptionsVm
  {
    /// <summary>
    /// Passes DataProviders.True and an empty string provider, so native allocation collection is
    /// reported as enabled, with an empty tooltip provider, for this type.
    /// </summary>
    public MonoTimelineWinProfilingTypeOptionsVm(Lifetime lifetime, 
                                                 [NotNull] MonoWinTimelineProfilingType model,
                                                 [NotNull] MonoTimelineUiState uiState,
                                                 [NotNull] IDataProvider<IHost> host,
                                                 [NotNull] IDialogService dialogService)
      :
        base(lifetime, dialogService, model, host, uiState, DataProviders.True, DataProviders.Empty<string>())
    {
    }
  }
}
