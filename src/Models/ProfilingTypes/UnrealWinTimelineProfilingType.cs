/*
 * A timeline profiling type with symbol paths and the shared timeline options from its base,
 * adding nothing. The visitor has a separate overload for it.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class UnrealWinTimelineProfilingType : NativeTimelineProfilingType {
    public UnrealWinTimelineProfilingType(
      Lifetime lifetime,
      [NotNull] ProfilerProductSettings productSettings) : base(lifetime, productSettings) {
    }
  }
}
