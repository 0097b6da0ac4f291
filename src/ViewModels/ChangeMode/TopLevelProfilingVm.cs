/*
 * Wraps a profiling main-content view model so that its host/core options command and its
 * start-profiling command are exposed directly on the wrapper.
 */
using JetBrains.Common.Util;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  public class TopLevelProfilingVm
  {
    public TopLevelProfilingVm(IProfilingMainContentVm mainContent)
    {
      MainContent = mainContent;
    }
        
    public IProfilingMainContentVm MainContent { get; }

    /// <summary>
    /// Both commands are read from MainContent on each access rather than stored.
    /// </summary>
    public ICommandContainer EditHostAndCoreOptionsCommand => MainContent.EditHostAndCoreOptionsCommand;
    public System.Windows.Input.ICommand StartProfilingCommand => MainContent.StartProfilingCommand;
  }
}
