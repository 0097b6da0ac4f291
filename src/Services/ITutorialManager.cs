/*
 * Supplies tutorial entries as plain objects and a command that navigates to general help.
 */
using System.Windows.Input;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
    public interface ITutorialManager
    {
        public System.Collections.Generic.IEnumerable<object> Tutorials { get; }
        ICommand NavigateToGeneralHelpCommand { get; }
    }
}
