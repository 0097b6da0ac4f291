/*
 * Feeds the start-profiling header. `IsApiMode` is derived from the model's control mode and is
 * true only for `ControlKind.Manual`. `CollectFromStart` is the same notifier instance as the
 * type-selection view-model's, so a change made through either object is seen by both.
 */
namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  using Annotations;
  using Common.Util.DataPipes;
  using JetBrains.dotTrace.Home.Presentation.Models;
  using JetBrains.Profiler.Configuration.Options;
  using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;

  [UsedImplicitly]
  public class DotTraceStartProfilingHeader : IStartProfilingHeaderVm
  {
    public DotTraceStartProfilingHeader(DotTraceProfilingOptionsModel model, ProfilingTypeSelectionVm typeSelectionVm)
    {
      IsApiMode = model.ProfilingControlMode.Transform(m => m == ControlKind.Manual).Publish();
      CollectFromStart = typeSelectionVm.CollectFromStart;
    }

    public IWriteableDataNotifier<bool> CollectFromStart { get; }

    public IDataNotifier<bool> IsApiMode { get; }
  }
}
