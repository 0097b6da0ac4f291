/*
 * Checks two things a started Home exposes: the running-process list offers this test process as a
 * .NET Core runtime and hides native and unknown ones, and the action manager finds the module's
 * groups with the expected ids, texts, insert style and children.
 */
using System;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Actions;
using JetBrains.dotTrace.Home.Shell.Actions.Internal;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Host;
using JetBrains.UsageStatistics.Actions;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class ActionsTests
  {
    [Fact]
    public void AttachListOffersProcessesOfSupportedRuntimes()
    {
      using var home = new Home();
      var processes = home.Get<RunningProcessesListVm>().Processes;
      // Pump runs the work posted to the dispatcher, so the assertions see the process list that
      // this work filled rather than its state at creation.
      DataPipeDispatcher.Pump();
      Assert.Contains(processes.Value, p => p.ProcessInfo.Id == Environment.ProcessId && p.ProcessInfo.Runtime.Type == RuntimeType.NetCore);
      Assert.DoesNotContain(processes.Value, p => p.ProcessInfo.Runtime.Type == RuntimeType.Native || p.ProcessInfo.Runtime.Type == RuntimeType.Unknown);
    }

    [Fact]
    public void HostActionSystemFindsTheModuleGroups()
    {
      using var home = new Home();
      var actions = home.Get<IActionManager>();
      var shortcuts = actions.TryGetGroup(typeof(TimelineGlobalShortcuts));
      Assert.Equal((70138, ActionGroupInsertStyles.Submenu), (shortcuts.NumericId, shortcuts.InsertStyles));
      var internalGroup = actions.TryGetGroup(typeof(InternalActionGroup));
      Assert.Equal(("DotTraceInternal", "&Internal"), (internalGroup.ActionId, internalGroup.Text));
      // Children are compared as an ordered array of types, so reordering the internal menu or
      // adding an action to it fails this check.
      Assert.Equal(new[] { typeof(FocusMonitorAction), typeof(Separator), typeof(DumpComponentContainersStatisticsAction),
        typeof(DumpStartupTasksToJsonAction), typeof(DumpStatisticsSchemaAction.FusIntoInternalActionsMenu) }, internalGroup.Children);
    }
  }
}
