/*
 * Groups the native allocation settings for a view. Four writable notifiers carry user choices:
 * whether to collect, whether to sample, the sampling value and whether to keep unreleased
 * allocations. Two read-only notifiers carry the enabled state and its tooltip. The constructor
 * only stores them; TimelineProfilingTypeOptionsBaseVm builds them from model values merged with
 * saved UI state.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel;

using JetBrains.Common.SnapshotManagement;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class NativeAllocationsVm
  {
    public NativeAllocationsVm(
                               IWriteableDataNotifier<bool> collectNativeAllocations,
                               IWriteableDataNotifier<bool> isSampleAllocationsIn,
                               IWriteableDataNotifier<int> sampleAllocationsIn,
                               IWriteableDataNotifier<bool> collectUnreleasedAllocations,
                               IDataNotifier<bool> isCollectNativeAllocationsEnabled,
                               IDataNotifier<string> isCollectNativeAllocationsEnabledTooltip)
    {
      CollectNativeAllocations = collectNativeAllocations;
      IsSampleAllocationsIn = isSampleAllocationsIn;
      SampleAllocationsIn = sampleAllocationsIn;
      CollectUnreleasedAllocations = collectUnreleasedAllocations;
      IsCollectNativeAllocationsEnabled = isCollectNativeAllocationsEnabled;
      IsCollectNativeAllocationsEnabledTooltip = isCollectNativeAllocationsEnabledTooltip;
    }

    public IWriteableDataNotifier<bool> CollectNativeAllocations { get; }

    public IWriteableDataNotifier<bool> IsSampleAllocationsIn { get; }

    public IWriteableDataNotifier<bool> CollectUnreleasedAllocations { get; }

    /// <summary>
    /// No range check happens here; whatever the bound model and UI state hold is passed through.
    /// </summary>
    public IWriteableDataNotifier<int> SampleAllocationsIn { get; }

    public IDataNotifier<bool> IsCollectNativeAllocationsEnabled { get; }

    public IDataNotifier<string> IsCollectNativeAllocationsEnabledTooltip { get; }
  }
}
