/*
 * Accepts the last used profiling template, which may be null, and the last used entry point mode.
 */
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.FUS
{
    public interface IDotTraceProfilingSessionExtraInfoDataHolder
    {
        void SetLastUsedTemplate([CanBeNull]IProfilingTemplate template);
        void SetLastUsedEntryPointMode(EntryPointMode mode);
    }
}
