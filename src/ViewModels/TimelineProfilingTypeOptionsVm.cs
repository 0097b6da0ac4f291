/*
 * Exposes the .NET timeline profiling options as writable notifiers. Native allocations, TPL
 * events and debug output are each bound to both the model and the saved UI state.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class TimelineProfilingTypeOptionsVm : IProfilingTypeOptionsVm
  {
    public TimelineProfilingTypeOptionsVm(Lifetime lifetime, NetTimelineProfilingType model, NetTimelineUiState uiState)
    {
      CollectNativeAllocations = model.CollectNativeAllocations.InjectUiState(uiState.CollectNativeAllocations, lifetime).PublishWriteable();
      CollectTPLEvents = model.CollectTPLEvents.InjectUiState(uiState.CollectTPLEvents, lifetime).PublishWriteable();
      CollectDebugOutput = model.CollectDebugOutput.InjectUiState(uiState.CollectDebugOutput, lifetime).PublishWriteable();
      // LoadPdb comes straight from the model, without InjectUiState, so only the other three
      // options take a value from the UI state.
      LoadPdb = model.LoadPdb.PublishWriteable();
    }

    public IWriteableDataNotifier<bool> CollectNativeAllocations { get; }
    public IWriteableDataNotifier<bool> CollectTPLEvents { get; }
    public IWriteableDataNotifier<bool> CollectDebugOutput { get; }
    public IWriteableDataNotifier<bool> LoadPdb { get; }
  }
}
