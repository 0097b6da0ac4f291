/*
 * Options view model for sampling profiling. It exposes no settings, and its constructor takes a
 * lifetime and UI state but uses neither.
 */
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class SamplingProfilingTypeOptionsVm : IProfilingTypeOptionsVm
  {
    public SamplingProfilingTypeOptionsVm(Lifetime lifetime, NetSamplingUiState uiState)
    {
    }
  }
}
