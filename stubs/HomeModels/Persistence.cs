// Stand-in for the profiler home host's remembered start-screen entries (the host cannot be had here).
using JetBrains.Application.Settings;
using JetBrains.Profiler.Configuration.Options;

namespace JetBrains.Profiler.Home.Presentation.Models.Persistence
{
  /// <summary>
  /// Entries every product's UI-state key inherits.
  /// </summary>
  public class ProfilingUiStateBaseSettingsKey
  {
    [SettingsEntry("", "Last selected run configuration")]
    public string SelectedRunConfig { get; set; }

    [SettingsEntry("", "Last selected process to attach to")]
    public string SelectedProcessName { get; set; }

    [SettingsEntry("", "Kind of the last selected profiling target")]
    public string SelectedProfileTargetType { get; set; }

    [SettingsEntry("", "Last selected process filter")]
    public string SelectedProcessFilter { get; set; }

    [SettingsEntry(ControlKind.Auto, "Last selected profiling control kind")]
    public ControlKind SelectedControlKind { get; set; }
  }
}
