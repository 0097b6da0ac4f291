// Stand-in for the profiler home host's template filter contracts (the host cannot be had here).
using System;
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.Profiler.Home.Presentation.Interface.Models
{
  /// <summary>
  /// Which template kinds the target list offers.
  /// </summary>
  public interface IProfilingTemplateFilter
  {
    bool IsAllowed(Type templateType);
  }

  public interface IProfilingTemplateFilterContainer
  {
    IDataProvider<IProfilingTemplateFilter> Provider { get; }
  }

  public static class ProfilingTemplateFilters
  {
    public static IProfilingTemplateFilter Everything { get; } = new Filter(_ => true);

    /// <summary>
    /// Allows only templates of exactly this type.
    /// </summary>
    public static IProfilingTemplateFilter Build(Type templateType) => new Filter(type => type == templateType);

    private class Filter : IProfilingTemplateFilter
    {
      private readonly Func<Type, bool> myPredicate;

      public Filter(Func<Type, bool> predicate)
      {
        myPredicate = predicate;
      }

      public bool IsAllowed(Type templateType) => myPredicate(templateType);
    }
  }
}
