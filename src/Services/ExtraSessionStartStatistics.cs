/*
 * Just before each profiling start, records the selected template and entry point mode by
 * subscribing to the start signal for the given lifetime. Without a data holder, nothing is
 * subscribed.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.FUS;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  [UsedImplicitly]
  public class ExtraSessionStartStatistics
  {
    public ExtraSessionStartStatistics(Lifetime lifetime, IStartProfilingSignal startProfilingSignal, [CanBeNull] IEntryPointModeModel entryPointModeModel, ProfileTargetSelector targetSelector, [CanBeNull] IDotTraceProfilingSessionExtraInfoDataHolder dataHolder)
    {
      if (dataHolder != null)
      {
        // The sink is created once, outside the callback, and each signal reads its latest value;
        // with no entry point model it stays null and only the template is recorded.
        var sink = entryPointModeModel?.EntryPointMode.ToSink(lifetime);
        startProfilingSignal.BeforeProfilingSignal.Subscribe(lifetime, () =>
        {
          dataHolder.SetLastUsedTemplate(targetSelector.SelectedTemplate.Value);
          if (sink != null)
            dataHolder.SetLastUsedEntryPointMode(sink.Value);
        });
      }
    }
  }
}
