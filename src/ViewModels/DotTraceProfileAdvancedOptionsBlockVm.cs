/*
 * Adds an advanced-options child view model to the shared profiling-options base. The child gets
 * the same model, dialog services, host provider and UI state, plus the product settings.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels;

[UsedImplicitly]
public class DotTraceProfileAdvancedOptionsBlockVm : ProfilingOptionsVmBase
{
  public DotTraceProfileAdvancedOptionsBlockVm(
    Lifetime lifetime,
    [NotNull] IDialogService dialogService,
    [NotNull] IAsyncCommonFileDialogs fileDialogs,
    [NotNull] DotTraceProfilingOptionsModel model,
    [NotNull] IHostProvider host,
    [NotNull] DotTraceProfilingUiState uiState,
    [NotNull] DotTraceProfilerProductSettings productSettings)
    : base(lifetime, dialogService, (IProfilingOptionsModel) model, host.Provider, (IProfilingUiState) uiState)
  {
    if (host == null)
      throw new ArgumentNullException(nameof (host));
    if (uiState == null)
      throw new ArgumentNullException(nameof (uiState));
    if (productSettings == null)
      throw new ArgumentNullException(nameof (productSettings));
    // This runs after the base constructor, so the base's IsManualMode and IsApiMode notifiers
    // already exist and can be passed to the child.
    this.AdvancedOptions = (IProfilingAdvancedOptionsVm) new ProfilingAdvancedOptionsVm(lifetime, dialogService, fileDialogs, model, host.Provider, uiState, productSettings, this.IsManualMode, this.IsApiMode);
  }

  public IProfilingAdvancedOptionsVm AdvancedOptions { get; }
}
