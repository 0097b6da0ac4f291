/*
 * Advanced options view model that lists the available meter kinds and holds the selected one,
 * both as observable notifiers.
 */
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces
{
    public interface IProfilingAdvancedOptionsVm : IViewModel
    {
        IDataNotifier<IEnumerable<MeterKind>> MeterKinds { get; }
        IWriteableDataNotifier<MeterKind> SelectedMeterKind { get; }
    }
}
