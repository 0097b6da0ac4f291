/*
 * Exposes the Mono timeline profiling options as writable notifiers. Native profiling and native
 * allocation collection are bound to both the model and the saved UI state.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class MonoTimelineProfilingTypeOptionsVm : IProfilingTypeOptionsVm
  {
    public MonoTimelineProfilingTypeOptionsVm(Lifetime lifetime, MonoTimelineProfilingType model, MonoTimelineUiState uiState)
    {
      EnableNativeProfiling = model.EnableNativeProfiling.InjectUiState(uiState.EnableNativeProfiling, lifetime).PublishWriteable();
      CollectNativeAllocations = model.CollectNativeAllocations.InjectUiState(uiState.CollectNativeAllocations, lifetime).PublishWriteable();
      // Unlike the other two options, LoadPdb is published straight from the model, without
      // InjectUiState, so no UI state value is applied to it.
      LoadPdb = model.LoadPdb.PublishWriteable();
    }

    public IWriteableDataNotifier<bool> EnableNativeProfiling { get; }
    public IWriteableDataNotifier<bool> CollectNativeAllocations { get; }
    public IWriteableDataNotifier<bool> LoadPdb { get; }
  }
}
