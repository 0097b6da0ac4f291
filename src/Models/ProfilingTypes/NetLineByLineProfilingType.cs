/*
 * Holds the options for a line-by-line profiling session. Inlining is on and high accuracy is off
 * by default, and symbol search and scope settings start from default-constructed objects.
 */
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
  public class NetLineByLineProfilingType : IProfilingType
  {
    public NetLineByLineProfilingType()
    {
      // Each constructor call creates its own SymbolSearchInfo and ScopeInfo objects, so two
      // profiling type instances never start out sharing one.
      SymbolSearchInfo = DataProviders.Create(new SymbolSearchInfo());
      ScopeInfo = DataProviders.Create(new ScopeInfo());
      EnableInlining = DataProviders.Create(true);
      HighAccuracy = DataProviders.Create(false);
    }

    public ProfileType Type => ProfileType.LineByLine;

    public IDataController<bool> EnableInlining { get; }

    public IDataController<bool> HighAccuracy { get; }

    public IDataController<SymbolSearchInfo> SymbolSearchInfo { get; }

    public IDataController<ScopeInfo> ScopeInfo { get; }
  }
}
