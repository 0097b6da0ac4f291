/*
 * Main profiling content, exposing a command container for editing host and core options and a
 * command that starts profiling.
 */
using System.Windows.Input;
using JetBrains.Common.Util;
using JetBrains.dotTrace.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
    public interface IProfilingMainContentVm
    {
        ICommandContainer EditHostAndCoreOptionsCommand { get; }
        ICommand StartProfilingCommand { get; }
    }
}
