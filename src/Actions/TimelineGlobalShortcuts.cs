/*
 * Declares an empty submenu action group identified by a numeric id.
 */
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.dotTrace.Home.Presentation.Actions
{
    [ActionGroup(ActionGroupInsertStyles.Submenu, Id = 70138)]
    public class TimelineGlobalShortcuts : IAction
    {
    }
}
