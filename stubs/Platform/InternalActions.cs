// Stand-in for the application platform's internal (diagnostic) actions (the platform cannot be had
// here): each prints the data it would dump, taken from the running process.
using System;
using System.Diagnostics;
using System.Linq;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.Application.Diagnostics
{
  /// <summary>
  /// Switches the monitor that reports keyboard focus moves.
  /// </summary>
  public class FocusMonitorAction : IExecutableAction
  {
    private static bool ourIsOn;

    public void Execute()
    {
      ourIsOn = !ourIsOn;
      Console.WriteLine($"[internal] focus monitor {(ourIsOn ? "on" : "off")}");
    }
  }

  public class DumpComponentContainersStatisticsAction : IExecutableAction
  {
    public void Execute()
    {
      var assemblies = AppDomain.CurrentDomain.GetAssemblies();
      Console.WriteLine($"[internal] assemblies loaded: {assemblies.Length}, types: {assemblies.Sum(a => a.GetTypes().Length)}");
    }
  }

  public class DumpStartupTasksToJsonAction : IExecutableAction
  {
    public void Execute()
    {
      var process = Process.GetCurrentProcess();
      Console.WriteLine($"[internal] {{\"startTime\":\"{process.StartTime:O}\",\"uptimeMs\":{(long) (DateTime.Now - process.StartTime).TotalMilliseconds}}}");
    }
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
  using JetBrains.UsageStatistics.FUS.EventLog;

  /// <summary>
  /// Prints the schema of every usage-statistics group created so far: its events and their fields.
  /// </summary>
  public class DumpStatisticsSchemaAction : IExecutableAction
  {
    public void Execute()
    {
      foreach (var group in EventLogGroup.AllGroups)
        foreach (var e in group.Events)
          Console.WriteLine($"[internal] {group.Id} v{group.Version}: {e.EventId}({string.Join(", ", e.FieldNames)})");
    }

    /// <summary>
    /// The same action, placed in the internal actions menu.
    /// </summary>
    public sealed class FusIntoInternalActionsMenu : DumpStatisticsSchemaAction
    {
    }
  }
}
