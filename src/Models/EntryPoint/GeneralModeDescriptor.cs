/*
 * Describes the General entry point. It uses ProfilingVm, is not tied to a template type and does
 * not force native applications. Its switch data has no white icon, a grey icon and access key
 * "g".
 */
using System;
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class GeneralModeDescriptor : IEntryPointDescriptor
{
  public EntryPointMode Mode => EntryPointMode.General;
  public Type RestrictedToProfilingTemplateType => null;
  public Type ViewModelType => typeof(ProfilingVm);
  public bool SupportsOnlyNativeApplications => false;

  public SwitchModelData? SwitchModelData { get; } = new(null, HomeModeThemedIcons.GeneralGrey32.Id, "g",
    Strings.EntryPoint_General_Footer_Header, Strings.EntryPoint_General_Item_Header,
    Strings.EntryPoint_General_Item_Description);
}
