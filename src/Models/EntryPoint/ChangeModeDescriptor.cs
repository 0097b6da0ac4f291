/*
 * Describes the NotSelected entry point. It shows DotTraceChangeModeViewModel, has no switch data,
 * does not force native applications and is not tied to any profiling template.
 */
using System;
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class ChangeModeDescriptor : IEntryPointDescriptor
{
  public EntryPointMode Mode => EntryPointMode.NotSelected;
  public SwitchModelData? SwitchModelData => null;
  public bool SupportsOnlyNativeApplications => false;
  public Type RestrictedToProfilingTemplateType => null;

  public Type ViewModelType => typeof(DotTraceChangeModeViewModel);
}
