/*
 * No-op implementation of the holder interface. Both setters discard their arguments, so nothing
 * is recorded when this component is used in place of the real holder.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.FUS
{
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class DummyDotTraceProfilingSessionExtraInfoDataHolder : IDotTraceProfilingSessionExtraInfoDataHolder
    {
        public void SetLastUsedTemplate(IProfilingTemplate template)
        {
        }

        public void SetLastUsedEntryPointMode(EntryPointMode mode)
        {
        }
    }
}
