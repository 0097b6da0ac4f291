/*
 * Exposes a controllable switch for TPL event collection, plus a flag saying whether that
 * collection is enabled.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
    public interface ISupportTPLEvents
    {
        IDataController<bool> CollectTPLEvents { get; }
        
        bool CollectTPLEnabled { get; }

    }
}
