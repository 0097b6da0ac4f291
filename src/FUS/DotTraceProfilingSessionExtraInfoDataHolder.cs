/*
 * Records the profiling template and the entry point mode used last, so session extra info can
 * report them. GetUsedTemplate returns the stored template type and falls back to the base class
 * value while none is stored. GetEntryPoint returns the mapped entry point, which stays Unknown
 * until a mode is first set. The class is declared as hiding the dummy holder implementation.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Common.Util.Shell;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.DotTrace.Sessions.ShellComponents.FUS;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.InternalLauncher;
using JetBrains.Profiler.Windows.Profiler.FUS;
using JetBrains.Profiler.Zones;

namespace JetBrains.dotTrace.Home.Presentation.FUS
{
    [ZoneMarker(typeof(IProfilerZone))]
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    [ZoneMarker(typeof(IInternalLauncherZone), typeof(IViewerOpenerZone))]
    public class DotTraceProfilingSessionExtraInfoDataHolder : ProfilingSessionExtraInfoProvider, IHideImplementation<DummyDotTraceProfilingSessionExtraInfoDataHolder>, IDotTraceProfilingSessionExtraInfoDataHolder
    {
        private Type myLastUsedTemplate;
        public override Type GetUsedTemplate()
        {
            return myLastUsedTemplate ?? base.GetUsedTemplate();
        }

        /// <summary>
        /// A null template clears the stored type, so GetUsedTemplate falls back to the base value
        /// again.
        /// </summary>
        public void SetLastUsedTemplate(IProfilingTemplate template) => myLastUsedTemplate = template?.GetType();


        public void SetLastUsedEntryPointMode(EntryPointMode mode)
        {
            // Maps each of the four modes to its entry point; any value outside the enum yields
            // Unknown, for example (EntryPointMode)7.
            myLastUsedEntryPoint = mode switch
            {
                EntryPointMode.NotSelected => EntryPoint.NotSelected,
                EntryPointMode.General => EntryPoint.DotTraceGeneral,
                EntryPointMode.Unity => EntryPoint.DotTraceUnity,
                EntryPointMode.Unreal => EntryPoint.DotTraceUnreal,
                _ => EntryPoint.Unknown
            };
        }

        public override EntryPoint GetEntryPoint()
        {
            return myLastUsedEntryPoint;
        }

        private EntryPoint myLastUsedEntryPoint = EntryPoint.Unknown;
    }
}
