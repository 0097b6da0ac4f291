/*
 * Options view model for Windows timeline profiling. It adds a CollectMore section on top of the
 * native options, built only from the optional interfaces the model implements.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.ViewModel;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Host;
using JetBrains.Common.Util.DataPipes;

using JetBrains.Profiler.Home.Presentation.Common;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class TimelineWinProfilingTypeOptionsVm : TimelineNativeProfilingTypeOptionsVm
  {
    public TimelineWinProfilingTypeOptionsVm(
      Lifetime lifetime,
      [NotNull] NativeTimelineProfilingType model,
      [NotNull] NetTimelineUiState uiState,
      [NotNull] IDataProvider<IHost> host,
      [NotNull] IDialogService dialogService)
      : base(lifetime, dialogService, model, host, uiState, DataProviders.True, DataProviders.Empty<string>())
    {
      // Both switches start as null and disabled. Each is filled only when the model implements
      // the matching interface, and is then tied to saved UI state for the lifetime.
      IWriteableDataNotifier<bool> collectTplEvents = null;
      var collectTplEventsEnabled = false;
      if (model is ISupportTPLEvents)
      {
        collectTplEvents = ((ISupportTPLEvents) model).CollectTPLEvents.InjectUiState(uiState.CollectTPLEvents, lifetime).PublishWriteable();
        collectTplEventsEnabled = ((ISupportTPLEvents)model).CollectTPLEnabled;
      }
        
      IWriteableDataNotifier<bool> collectDebugOutput = null;
      if (model is ISupportDebugOutput)
      {
        collectDebugOutput = ((ISupportDebugOutput)model).CollectDebugOutput.InjectUiState(uiState.CollectDebugOutput, lifetime).PublishWriteable();
      }
      
      // CollectMore is created only when at least one option is supported; otherwise it stays
      // null. When just one is supported, CollectMoreVm gets null for the other.
      if (collectTplEvents != null || collectDebugOutput != null)
        CollectMore = new CollectMoreVm(collectTplEvents, collectTplEventsEnabled, collectDebugOutput);
    }

    public CollectMoreVm CollectMore { get; set; }
  }
}
