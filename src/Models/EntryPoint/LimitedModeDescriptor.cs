/*
 * Base for entry points tied to one profiling template, with the template and view-model types
 * taken from the generic arguments. RestrictedToProfilingTemplateType is therefore never null, so
 * every subclass counts as restricted in the filter, create-template and supported-type logic. The
 * new() constraint gives the template type the parameterless constructor that
 * Activator.CreateInstance needs.
 */
using System;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

public abstract class LimitedModeDescriptor<TProfilingTemplate, TViewModel> : IEntryPointDescriptor
  where TProfilingTemplate : IProfilingTemplate, new()
  where TViewModel : IProfilingMainContentVm
{
  protected LimitedModeDescriptor(EntryPointMode mode, SwitchModelData switchModelData,
    bool supportsOnlyNativeApplications = false)
  {
    Mode = mode;
    SwitchModelData = switchModelData;
    SupportsOnlyNativeApplications = supportsOnlyNativeApplications;
  }

  public SwitchModelData SwitchModelData { get; }
  public bool SupportsOnlyNativeApplications { get; }

  public Type RestrictedToProfilingTemplateType { get; } = typeof(TProfilingTemplate);
  public Type ViewModelType { get; } = typeof(TViewModel);
  public EntryPointMode Mode { get; }
}
