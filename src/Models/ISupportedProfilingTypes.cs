/*
 * Exposes the supported profiling types as a data stream, plus a per-mode lookup whose return
 * value tells whether a collection of types was found.
 */
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.Models
{
    public interface ISupportedProfilingTypes
    {
        IDataProvider<IEnumerable<IProfilingType>> SupportedModes { get; }

        bool TryGetSupportedTypes(EntryPointMode descriptorMode, out IReadOnlyCollection<IProfilingType> supportedTypes);
    }
}
