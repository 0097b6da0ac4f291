/*
 * Groups the profiling-type selection, the advanced options block and validation into one options
 * view model for the view.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels;

[UsedImplicitly]
public class DotTraceProfileAllOptionsVm : IProfileOptionsVm
{
  public DotTraceProfileAllOptionsVm(
    ProfilingTypeSelectionVm profilingType,
    DotTraceProfileAdvancedOptionsBlockVm advancedBlock,
    [NotNull] IStartProfilingSignal startProfilingSignal,
    [NotNull] ProfilingOptionsValidationVm validationVm)
  {
    this.ProfilingType = profilingType;
    this.AdvancedBlock = advancedBlock;
    this.Validation = validationVm ?? throw new ArgumentNullException(nameof (validationVm));
    // The start signal's BeforeProfilingSignal is exposed as ValidationSignal, which ties
    // validation to the moment just before profiling starts. startProfilingSignal is not
    // null-checked here, so a null throws on this dereference.
    this.ValidationSignal = startProfilingSignal.BeforeProfilingSignal;
  }

  public ProfilingOptionsValidationVm Validation { get; }

  public IDataSignal ValidationSignal { get; }

  public ProfilingTypeSelectionVm ProfilingType { get; }

  public DotTraceProfileAdvancedOptionsBlockVm AdvancedBlock { get; }
}
