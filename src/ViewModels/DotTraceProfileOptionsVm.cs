/*
 * Builds the view model for the dotTrace profiling options panel. The base class receives the
 * dialog service, model, host provider and UI state. The constructor then adds child view models
 * for choosing the profiling type and for advanced options, and both are bound to the same model
 * and UI state. Validation wraps the validation controller, and ValidationSignal takes its signal
 * from the start-profiling signal.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class DotTraceProfileOptionsVm : ProfilingOptionsVmBase, IDotTraceProfileOptionsVm
  {
    public DotTraceProfileOptionsVm(
      Lifetime lifetime, [NotNull] IDialogService dialogService, [NotNull] DotTraceProfilingOptionsModel model,
      [NotNull] ProfileTargetSelector target, [NotNull] HostProvider host, [NotNull] IProfilingOptionsValidationController validationController,
      [NotNull] IStartProfilingSignal startProfilingSignal, [NotNull] DotTraceProfilingUiState uiState)
      : base(lifetime, dialogService, model, host.Provider, uiState)
    {
      if (target == null)
        throw new ArgumentNullException(nameof(target));
      if (host == null)
        throw new ArgumentNullException(nameof(host));
      if (validationController == null)
        throw new ArgumentNullException(nameof(validationController));
      if (startProfilingSignal == null)
        throw new ArgumentNullException(nameof(startProfilingSignal));
      if (uiState == null)
        throw new ArgumentNullException(nameof(uiState));

      // Both child view models share this model and UI state, so a change made in either one is
      // seen by the base options and by the other.
      ProfilingType = new ProfilingTypeSelectionVm(lifetime, model, uiState);
      AdvancedOptions = new ProfilingAdvancedOptionsVm(lifetime, dialogService, model, host.Provider, uiState);
      Validation = new ValidationVm(validationController);
      // This reuses BeforeProfilingSignal, so validation is tied to the moment just before a
      // profiling run starts.
      ValidationSignal = startProfilingSignal.BeforeProfilingSignal;
    }

    public ValidationVm Validation { get; }
    public IDataSignal ValidationSignal { get; }

    public IProfilingTypeSelectionVm ProfilingType { get; }
    public IProfilingAdvancedOptionsVm AdvancedOptions { get; }
  }
}
