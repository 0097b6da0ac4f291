/*
 * Adds dotTrace display labels to the inherited home menu constants: one for snapshots, and "Help"
 * for the about entry.
 */
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class DotTraceHomeMenuItemConstants : HomeMenuItemConstants
  {
    public static readonly string SnapshotsDisplayName = "Snapshots";
    public static readonly string AboutDisplayName = "Help";
  }
}
