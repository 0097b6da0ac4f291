/*
 * Lists profiling type view models, with a writable selected type and a writable flag for
 * collecting from the start.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces
{
    public interface IProfilingTypeSelectionVm 
    {
        IEnumerable<ViewModels.ProfilingTypeVm> ProfilingTypes { get; }
        IWriteableDataNotifier<ViewModels.ProfilingTypeVm> SelectedProfilingType { get; }

        IWriteableDataNotifier<bool> CollectFromStart { get; }
    }
}
