/*
 * Unity entry point, restricted to UnityProfilingTemplate with UnityProfilingVm as its view model
 * and not limited to native applications. Its switch data is created once for the type and shared
 * by every instance. It uses a white icon, the Unity app icon and access key "n".
 */
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Resources;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class UnityModeDescriptor : LimitedModeDescriptor<UnityProfilingTemplate, UnityProfilingVm>
{
  private static readonly SwitchModelData ModelData = new(HomeModeThemedIcons.UnityWhite40.Id,
    DotProfilerAppKindThemedIcons.UnityApp.Id,
    "n", Strings.EntryPoint_Unity_Footer_Header, Strings.EntryPoint_Unity_Item_Header,
    Strings.EntryPoint_Unity_Item_Description);

  public UnityModeDescriptor() : base(EntryPointMode.Unity, ModelData)
  {
  }
}
