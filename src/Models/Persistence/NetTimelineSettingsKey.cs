/*
 * Declares the persisted settings key that NetTimelineUiState binds to controllers. It holds two
 * sampling-rate entries, four allocation entries, and two event-collection switches that only this
 * key has.
 */
using JetBrains.Application.Settings;
using JetBrains.dotTrace.Home.Presentation.Resources;

namespace JetBrains.dotTrace.Home.Presentation.Models.Persistence {
  [SettingsKey(typeof(Strings), "NetTimelineUiStateSettingDescription")]
  public class NetTimelineSettingsKey {
    [SettingsEntry(1000, typeof(Strings), "SamplingRateSettingDescription")]
    public int SamplingRate { get; }

    /// <summary>
    /// Higher-default rate entry (8000 versus 1000). The UI state picks one of the two rates
    /// through its constructor's expression.
    /// </summary>
    [SettingsEntry(8000, typeof(Strings), "SamplingRateSettingDescription")]
    public int UnrealSamplingRate { get; }

    [SettingsEntry(false, typeof(Strings), "CollectNativeAllocationsSettingDescription")]
    public bool CollectNativeAllocations { get; }

    [SettingsEntry(true, typeof(Strings), "IsSampleAllocationsInSettingDescription")]
    public bool IsSampleAllocationsIn { get; }

    [SettingsEntry(100, typeof(Strings), "SampleAllocationsInSettingDescription")]
    public int SampleAllocationsIn { get; }

    [SettingsEntry(false, typeof(Strings), "CollectUnreleasedAllocationsSettingDescription")]
    public bool CollectUnreleasedAllocations { get; }

    /// <summary>
    /// Both switches default to on, the same starting values NetWinTimelineProfilingType gives its
    /// in-memory controllers.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), "CollectTPLEventsSettingDescription")]
    public bool CollectTPLEvents { get; }

    [SettingsEntry(true, typeof(Strings), "CollectDebugOutputSettingDescription")]
    public bool CollectDebugOutput { get; }
  }
}
