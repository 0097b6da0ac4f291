/*
 * ForceShowNativeProcesses follows the selection and is true exactly while the selected descriptor
 * reports SupportsOnlyNativeApplications, which among the descriptors here is only Unreal.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class RunningProcessesModeController : IRunningProcessesModeController
{
  public RunningProcessesModeController(
    SelectedEntryPointModeDescriptor selectedEntryPointMode)
  {
    ForceShowNativeProcesses = selectedEntryPointMode.Provider.Transform(t => t.SupportsOnlyNativeApplications);
  }

  public IDataProvider<bool> ForceShowNativeProcesses { get; }
}
