/*
 * Exposes profiler themed icons as icon ids for sampling, timeline, tracing, line-by-line
 * profiling and temporary storage; each property reads the id again on every access.
 */
using JetBrains.Profiler.Resources;
using JetBrains.UI.Icons;

namespace JetBrains.dotTrace.Home.Presentation.Assets
{
    public static class ThemedIcons
    {
        public static IconId ProfileSampling => DotProfilerThemedIcons.ProfileSampling.Id;
        public static IconId ProfileTimeline => DotProfilerThemedIcons.ProfileTimeline.Id;
        public static IconId ProfileTracing => DotProfilerThemedIcons.ProfileTracing.Id;
        public static IconId ProfileLineByLine => DotProfilerThemedIcons.ProfileLineByLine.Id;

        public static IconId TempStorage => DotProfilerThemedIcons.TempStorage.Id;
    }
}
