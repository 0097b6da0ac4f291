/*
 * Declares the Internal submenu. Its constructor takes the focus monitor action, a separator,
 * actions that dump component container statistics and startup tasks, and a statistics schema menu
 * entry.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.Diagnostics;
using JetBrains.UsageStatistics.Actions;

namespace JetBrains.dotTrace.Home.Shell.Actions.Internal
{
  [ActionGroup("DotTraceInternal", ActionGroupInsertStyles.Submenu, Text = "&Internal")]
  public class InternalActionGroup : IAction
  {
    public InternalActionGroup(FocusMonitorAction focusMonitorAction, Separator separator, DumpComponentContainersStatisticsAction dumpComponentContainersStatistics, DumpStartupTasksToJsonAction dumpStartupTasksToJsonAction, DumpStatisticsSchemaAction.FusIntoInternalActionsMenu fus)
    {
    }
  }
}
