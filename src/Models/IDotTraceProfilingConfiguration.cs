/*
 * Extends the profiling configuration with two queries: the profiling types available for a
 * target, and the meter kinds usable with a given profiling type, which must not be null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Profiler;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.Models
{
    public interface IDotTraceProfilingConfiguration : IProfilingConfiguration
    {
        public IEnumerable<IProfilingType> GetProfilingTypes(IProfileTarget profileTarget);

        public IEnumerable<MeterKind> GetMeterKinds([NotNull] IProfilingType profilingType);
    }
}
