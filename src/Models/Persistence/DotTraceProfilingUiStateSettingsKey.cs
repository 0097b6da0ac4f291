/*
 * Declares the persisted settings key for the profiling UI's top-level choices. It extends a
 * shared base key with three entries whose attributes carry defaults and localized description
 * resources.
 */
using JetBrains.Application.Settings;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.Profiler.Home.Presentation.Models.Persistence;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.Models.Persistence {
  [SettingsKey(typeof(Strings), "DotTraceProfilingUiStateSettingsKey_KeyDescription")]
  public class DotTraceProfilingUiStateSettingsKey : ProfilingUiStateBaseSettingsKey {
    /// <summary>
    /// Collecting from start is on unless the settings file holds another value.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), "CollectProfilingDataFromStartSettingDescription")]
    public bool CollectFromStart { get; set; }

    /// <summary>
    /// With no stored values, the UI starts on timeline profiling with the CPU meter kind.
    /// </summary>
    [SettingsEntry(ProfileType.Timeline, typeof(Strings), "SelectedProfilingTypeSettingDescription")]
    public ProfileType SelectedProfileType { get; set; }

    [SettingsEntry(MeterKind.CPU, typeof(Strings), "SelectedMeterKindSettingDescription")]
    public MeterKind SelectedMeterKind { get; set; }
  }
}
