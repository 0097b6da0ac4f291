/*
 * Unreal entry point, restricted to UnrealProfilingTemplate with UnrealProfilingVm as its view
 * model. Passing true makes SupportsOnlyNativeApplications set, which turns on
 * ForceShowNativeProcesses while this mode is selected. Its switch data is shared for the type and
 * uses access key "r".
 */
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Resources;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class UnrealModeDescriptor : LimitedModeDescriptor<UnrealProfilingTemplate, UnrealProfilingVm>
{
  private static readonly SwitchModelData ModelData = new(HomeModeThemedIcons.UnrealEngineWhite40.Id,
    DotProfilerAppKindThemedIcons.UnrealEngine.Id,
    "r", Strings.EntryPoint_Unreal_Footer_Header, Strings.EntryPoint_Unreal_Item_Header,
    Strings.EntryPoint_Unreal_Item_Description);

  public UnrealModeDescriptor() : base(EntryPointMode.Unreal, ModelData, true)
  {
  }
}
