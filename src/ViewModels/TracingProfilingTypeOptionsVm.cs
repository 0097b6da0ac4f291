/*
 * Exposes the .NET tracing options, inlining and high accuracy, as writable notifiers bound to the
 * model and the saved UI state.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class TracingProfilingTypeOptionsVm : IProfilingTypeOptionsVm
  {
    public TracingProfilingTypeOptionsVm(Lifetime lifetime, NetTracingProfilingType model, NetTracingUiState uiState)
    {
      // These are the same two toggles as in line-by-line profiling, wired the same way for this
      // lifetime.
      EnableInlining = model.EnableInlining.InjectUiState(uiState.EnableInlining, lifetime).PublishWriteable();
      HighAccuracy = model.HighAccuracy.InjectUiState(uiState.HighAccuracy, lifetime).PublishWriteable();
    }

    public IWriteableDataNotifier<bool> EnableInlining { get; }
    public IWriteableDataNotifier<bool> HighAccuracy { get; }
  }
}
