/*
 * Base for line-by-line profiling types. The constructor fills every option with an in-memory
 * controller holding a starting value, and Type is fixed at LineByLine. Nothing here reads or
 * writes persisted settings, so values live only as long as the instance.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public abstract class NetLineByLineProfilingTypeBase : IProfilingType {
    protected NetLineByLineProfilingTypeBase() {
      // Each instance gets its own fresh SymbolSearchInfo and ScopeInfo objects, so two profiling
      // types start with separate ones.
      SymbolSearchInfo =
        DataProviders.Create(new SymbolSearchInfo());
      ScopeInfo =
        DataProviders.Create(new ScopeInfo());

      // Same starting values as the defaults in NetLineByLineSettingsKey.
      EnableInlining = DataProviders.Create(true);
      HighAccuracy = DataProviders.Create(false);

      // The code filter dialog edits these: the filter patterns and the mask that applies them.
      Filters = DataProviders.Create(new string[0]);
      FilterMask = DataProviders.Create(string.Empty);
    }

    public ProfileType Type {
      get {
        return ProfileType.LineByLine;
      }
    }

    public IDataController<bool> EnableInlining {
      get;
    }

    public IDataController<bool> HighAccuracy {
      get;
    }

    public IDataController<SymbolSearchInfo> SymbolSearchInfo {
      get;
    }

    public IDataController<ScopeInfo> ScopeInfo {
      get;
    }

    public IDataController<string[]> Filters {
      get;
    }

    public IDataController<string> FilterMask {
      get;
    }
  }
}
