/*
 * Declares a persisted timeline settings key with two sampling-rate entries and four allocation
 * entries. MonoTimelineUiState binds one of the two rates, chosen by expression, plus all four
 * allocation entries.
 */
using JetBrains.Application.Settings;
using JetBrains.dotTrace.Home.Presentation.Resources;

namespace JetBrains.dotTrace.Home.Presentation.Models.Persistence {
  [SettingsKey(typeof(Strings), "MonoTimelineUiStateSettingDescription")]
  public class MonoTimelineSettingsKey {
    [SettingsEntry(1000, typeof(Strings), "SamplingRateSettingDescription")]
    public int SamplingRate { get; }

    /// <summary>
    /// A second rate entry with a higher default (8000 against 1000). Both share one description
    /// resource, so only the property name tells them apart.
    /// </summary>
    [SettingsEntry(8000, typeof(Strings), "SamplingRateSettingDescription")]
    public int UnitySamplingRate { get; }

    [SettingsEntry(false, typeof(Strings), "CollectNativeAllocationsSettingDescription")]
    public bool CollectNativeAllocations { get; }

    [SettingsEntry(true, typeof(Strings), "IsSampleAllocationsInSettingDescription")]
    public bool IsSampleAllocationsIn { get; }

    [SettingsEntry(100, typeof(Strings), "SampleAllocationsInSettingDescription")]
    public int SampleAllocationsIn { get; }

    [SettingsEntry(false, typeof(Strings), "CollectUnreleasedAllocationsSettingDescription")]
    public bool CollectUnreleasedAllocations { get; }
  }
}
