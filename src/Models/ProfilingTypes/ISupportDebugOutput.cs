/*
 * Profiling type option with a controllable switch for collecting debug output.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
    public interface ISupportDebugOutput
    {
        IDataController<bool> CollectDebugOutput { get; }
    }
}
