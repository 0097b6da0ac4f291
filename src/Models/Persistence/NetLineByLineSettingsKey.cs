/*
 * Declares the persisted settings key for line-by-line options, with two get-only entries.
 * Inlining is on by default and HighAccuracy is off.
 */
using JetBrains.Application.Settings;
using JetBrains.dotTrace.Home.Presentation.Resources;

namespace JetBrains.dotTrace.Home.Presentation.Models.Persistence {
  [SettingsKey(typeof(Strings), "NetLineByLineUiStateSettingDescription")]
  public class NetLineByLineSettingsKey {
    [SettingsEntry(true, typeof(Strings), "EnableInliningSettingDescription")]
    public bool EnableInlining { get; }

    [SettingsEntry(false, typeof(Strings), "SelectedMeterKindSettingDescription")]
    public bool HighAccuracy { get; }
  }
}
