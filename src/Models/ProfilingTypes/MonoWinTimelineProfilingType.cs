/*
 * A timeline profiling type that adds nothing to its base. Being a distinct type gives it its own
 * visitor overload, and UnityWinTimelineProfilingType derives from it.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class MonoWinTimelineProfilingType : NativeTimelineProfilingType {
    public MonoWinTimelineProfilingType(
      Lifetime lifetime,
      [NotNull] ProfilerProductSettings productSettings) : base(lifetime, productSettings) {
    }
  }
}
