/*
 * Settings key with System.Reflection.Missing as its parent type and localized descriptions. When
 * nothing is stored, EnableInlining reads as true and HighAccuracy as false.
 */
using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.dotTrace.Home.Presentation.Resources;

namespace JetBrains.dotTrace.Home.Presentation.Models.Persistence;

[SettingsKey(typeof(Missing), typeof(Strings), nameof(Strings.NetTracingUiStateSettingDescription))]
public class NetTracingSettingsKey
{
    [SettingsEntry(true, typeof(Strings), nameof(Strings.EnableInliningSettingDescription))]
    public bool EnableInlining { get; set; }

    [SettingsEntry(false, typeof(Strings), nameof(Strings.HighAccuracySettingDescription))]
    public bool HighAccuracy { get; set; }
}
