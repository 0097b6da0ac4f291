// Stand-in for the profiler products' settings classes (the products cannot be had here): the product settings
// bound live to the application-wide store, and the settings keys that src reads through them.
using System;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.Shell.ProductSettings
{
  public class ProfilerProductSettings
  {
    private readonly ISettingsStore myStore;

    public ProfilerProductSettings(ISettingsStore store)
    {
      myStore = store ?? throw new ArgumentNullException(nameof(store));
      LiveSettings = store.BindToContextLive(Lifetime.Eternal, ContextRange.ApplicationWide);
    }

    /// <summary>
    /// The application-wide settings, bound for the product's whole life.
    /// </summary>
    public IContextBoundSettingsStoreLive LiveSettings { get; }

    public IContextBoundSettingsStoreLive BindToContextLive(Lifetime lifetime) =>
      myStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
  }
}

namespace JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings
{
  public class DotTraceProfilerProductSettings : ProfilerProductSettings
  {
    public DotTraceProfilerProductSettings(ISettingsStore store) : base(store)
    {
    }
  }

  [SettingsKey(typeof(JetBrains.Util.Special.Missing), null, "Profiler options")]
  public class DotTraceOptions
  {
    [SettingsEntry(false, "Open snapshots in the cross-platform viewer")]
    public bool UseCrossPlatformViewer { get; set; }
  }
}

namespace JetBrains.DotTrace.Features.Settings
{
  [SettingsKey(typeof(JetBrains.Util.Special.Missing), null, "Symbol paths of native timeline profiling")]
  public class SymbolPathsSettingsKey
  {
    /// <summary>
    /// Empty means "not set" (the default server list is used); "&lt;#empty#&gt;" means an empty list on purpose.
    /// </summary>
    [SettingsEntry("", "Symbol servers and folders, separated by ';'")]
    public string SymbolPaths { get; set; }
  }
}
