/*
 * Declares the persisted sampling settings key: one switch, off by default, with a setter, unlike
 * the get-only entries of the timeline keys.
 */
using JetBrains.Application.Settings;
using JetBrains.dotTrace.Home.Presentation.Resources;

namespace JetBrains.dotTrace.Home.Presentation.Models.Persistence {
  [SettingsKey(typeof(Strings), "NetSamplingUiStateSettingDescription")]
  public class NetSamplingSettingsKey {
    [SettingsEntry(false, typeof(Strings), "UseStackWalkSyncOnWindowsSettingDescription")]
    public bool UseStackWalkSyncOnWindows { get; set; }
  }
}
