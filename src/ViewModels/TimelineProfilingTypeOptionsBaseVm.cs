/*
 * Base for timeline option view models. Each model setting is combined with its saved UI state for
 * the given lifetime and published as a writable notifier a view can bind to. The sampling rate
 * stands alone. The four native allocation settings and two read-only providers are grouped into a
 * NativeAllocationsVm. A SymbolFilesVm is created without a command for a subclass to fill in.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

using JetBrains.Profiler.Home.Presentation.Common;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public abstract class TimelineProfilingTypeOptionsBaseVm : ProfilingTypeOptionsBaseVm
  {
    /// <summary>
    /// Choices from 1000 to 8000 in steps of 1000, shared by all instances and returned as is by
    /// SamplingRates.
    /// </summary>
    private static readonly int[] ourSamplingRates = { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000 };

    protected TimelineProfilingTypeOptionsBaseVm(Lifetime lifetime,
                                                 [NotNull] TimelineProfilingTypeBase model,
                                                 [NotNull] TimelineUiStateBase uiState,
                                                 [NotNull] IDataProvider<bool> isCollectNativeAllocationsEnabled,
                                                 [NotNull] IDataProvider<string> isCollectNativeAllocationsEnabledTooltip)
    {
      if (model == null)
        throw new ArgumentNullException("model");

      if (uiState == null)
        throw new ArgumentNullException("uiState");

      if (isCollectNativeAllocationsEnabled == null)
        throw new ArgumentNullException("isCollectNativeAllocationsEnabled");

      if (isCollectNativeAllocationsEnabledTooltip == null)
        throw new ArgumentNullException("isCollectNativeAllocationsEnabledTooltip");

      // InjectUiState ties the model value to the saved UI state until the lifetime ends; each
      // allocation setting below follows the same pattern.
      SamplingRate = model.SamplingRate.InjectUiState(uiState.SamplingRate, lifetime).PublishWriteable();

      NativeAllocations = new NativeAllocationsVm(
        model.CollectNativeAllocations.InjectUiState(uiState.CollectNativeAllocations, lifetime).PublishWriteable(),
        model.IsSampleAllocationsIn.InjectUiState(uiState.IsSampleAllocationsIn, lifetime).PublishWriteable(),
        model.SampleAllocationsIn.InjectUiState(uiState.SampleAllocationsIn, lifetime).PublishWriteable(),
        model.CollectUnreleasedAllocations.InjectUiState(uiState.CollectUnreleasedAllocations, lifetime).PublishWriteable(),
        isCollectNativeAllocationsEnabled.Publish(),
        isCollectNativeAllocationsEnabledTooltip.Publish());

      // Created without a command; TimelineNativeProfilingTypeOptionsVm assigns one afterwards in
      // its own constructor.
      SymbolFiles = new SymbolFilesVm(null);
    }

    #region Public members

    /// <summary>
    /// Exposes the shared static array through IEnumerable&lt;int&gt;.
    /// </summary>
    public IEnumerable<int> SamplingRates { get { return ourSamplingRates; } }

    public IWriteableDataNotifier<int> SamplingRate { get; }

    public NativeAllocationsVm NativeAllocations { get; set; }

    public SymbolFilesVm SymbolFiles { get; set; }

    #endregion
  }
}
