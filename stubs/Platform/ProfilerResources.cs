// Stand-in for the profiler's shared resources (the profiler cannot be had here): themed icon ids and
// the home screen's UI texts.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.Profiler.Resources
{
  /// <summary>
  /// Icons of the profiling types; each id is named by its class.
  /// </summary>
  public sealed class DotProfilerThemedIcons
  {
    [CompiledIconCs]
    public sealed class ProfileSampling : CompiledIconCsClass
    {
      public static IconId Id = new CompiledIconCsId(typeof(ProfileSampling));
    }

    [CompiledIconCs]
    public sealed class ProfileTimeline : CompiledIconCsClass
    {
      public static IconId Id = new CompiledIconCsId(typeof(ProfileTimeline));
    }

    [CompiledIconCs]
    public sealed class ProfileTracing : CompiledIconCsClass
    {
      public static IconId Id = new CompiledIconCsId(typeof(ProfileTracing));
    }

    [CompiledIconCs]
    public sealed class ProfileLineByLine : CompiledIconCsClass
    {
      public static IconId Id = new CompiledIconCsId(typeof(ProfileLineByLine));
    }

    [CompiledIconCs]
    public sealed class TempStorage : CompiledIconCsClass
    {
      public static IconId Id = new CompiledIconCsId(typeof(TempStorage));
    }
  }

  /// <summary>
  /// Icons of the kinds of profiled application.
  /// </summary>
  public sealed class DotProfilerAppKindThemedIcons
  {
    [CompiledIconCs]
    public sealed class UnityApp : CompiledIconCsClass
    {
      public static IconId Id = new CompiledIconCsId(typeof(UnityApp));
    }

    [CompiledIconCs]
    public sealed class UnrealEngine : CompiledIconCsClass
    {
      public static IconId Id = new CompiledIconCsId(typeof(UnrealEngine));
    }
  }

  /// <summary>
  /// Texts of the home screen's menu.
  /// </summary>
  public static class UITexts
  {
    public static string HomeMenuItem_Help => "Help";
    public static string HomeMenuItem_Settings => "Settings";
    public static string HomeMenuItem_Snapshots => "Snapshots";
    public static string HomeMenuItem_Tutorials => "Tutorials";
  }
}
