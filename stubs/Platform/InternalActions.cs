// Stand-in for the application platform's internal (diagnostic) actions (the platform cannot be had
// here): the internal menu only lists them, and the one the about page runs prints the memory the
// running process holds.
using System;
using System.Diagnostics;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.Application.Diagnostics
{
  /// <summary>
  /// Switches the monitor that reports keyboard focus moves.
  /// </summary>
  public class FocusMonitorAction : IAction
  {
  }

  public class DumpComponentContainersStatisticsAction : IAction
  {
  }

  public class DumpStartupTasksToJsonAction : IAction
  {
  }
}

namespace JetBrains.UI.ActionSystem.Actions
{
  /// <summary>
  /// Dumps the memory the process holds.
  /// </summary>
  public class DumpDataAccessAction : IExecutableAction
  {
    public void Execute()
    {
      var process = Process.GetCurrentProcess();
      Console.WriteLine($"[internal] working set {process.WorkingSet64} bytes, managed heap {GC.GetTotalMemory(false)} bytes, threads {process.Threads.Count}");
    }
  }
}

namespace JetBrains.UsageStatistics.Actions
{
  /// <summary>
  /// Prints the schema of the usage-statistics groups.
  /// </summary>
  public class DumpStatisticsSchemaAction : IAction
  {
    /// <summary>
    /// The same action, placed in the internal actions menu.
    /// </summary>
    public sealed class FusIntoInternalActionsMenu : DumpStatisticsSchemaAction
    {
    }
  }
}
