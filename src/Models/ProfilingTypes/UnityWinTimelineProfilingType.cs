/*
 * A timeline profiling type that adds nothing to its parent. As a subclass it gets its own visitor
 * overload, which is chosen over the parent's.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class UnityWinTimelineProfilingType : MonoWinTimelineProfilingType {
    public UnityWinTimelineProfilingType(
      Lifetime lifetime,
      [NotNull] ProfilerProductSettings productSettings) : base(lifetime, productSettings) {
    }
  }
}
