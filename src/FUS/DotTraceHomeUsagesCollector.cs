/*
 * Records feature-usage events when the two auto-delete-snapshot options change: whether deletion
 * by time is on, and the number of days. The constructor creates one event log group at version 1,
 * bound to the given logger, and registers both events on it. Each event carries one field: a
 * boolean for the first and an int for the second. The field initializers run before the
 * constructor body, so both fields exist when the events are registered. GetGroup hands this group
 * to the CounterUsagesCollector base, and each public method logs its argument through its own
 * event.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.DotTrace.DalInterface.Common;
using JetBrains.Profiler.InternalLauncher;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;
using JetBrains.Application.Components;
using JetBrains.Common.Util.Shell;

namespace JetBrains.dotTrace.Home.Presentation.FUS
{
  [CounterUsagesCollector(Instantiation.ShellLocal)]
  [ZoneMarker(typeof(IDotTraceStatisticsZone), typeof(IInternalLauncherZone), typeof(IViewerOpenerZone))]
  public class DotTraceHomeUsagesCollector : CounterUsagesCollector, IDotTraceHomeUsagesCollector, IHideImplementation<DummyDotTraceHomeUsagesCollector>
  {
    /// <summary>
    /// The names "value" and "daysCount" are the keys the logged values are stored under; the
    /// descriptions are empty.
    /// </summary>
    private readonly BooleanEventField myValueField = EventFields.Boolean("value", "");
    private readonly IntEventField myDaysCountField = EventFields.Int("daysCount", "");

    protected readonly EventLogGroup Group;
    protected readonly EventLogConfiguration EventLogConfiguration;

    private readonly EventId1<bool> mySetAutoDeleteSnapshotByTimeChangedEvent;
    private readonly EventId1<int> mySetAutoDeleteSnapshotTimeChangedEvent;

    public DotTraceHomeUsagesCollector(FeatureUsageLogger featureUsageLogger,
      EventLogConfiguration eventLogConfiguration)
    {
      EventLogConfiguration = eventLogConfiguration;

      // The id and version 1 identify this group to the event log.
      Group = new EventLogGroup("dotnet.profiler.home.dottrace"
        , "dotTrace home specific events"
        , 1
        , featureUsageLogger);

      mySetAutoDeleteSnapshotByTimeChangedEvent = Group.RegisterEvent("SetAutoDeleteSnapshotByTimeChanged"
        , "User changed auto delete snapshot by time option", myValueField);

      mySetAutoDeleteSnapshotTimeChangedEvent = Group.RegisterEvent("SetAutoDeleteSnapshotTimeChanged"
        , "User changed value for auto delete snapshot time option", myDaysCountField);
    }

    public override EventLogGroup GetGroup()
    {
      return Group;
    }

    public void SetAutoDeleteSnapshotByTimeChanged(bool value)
    {
      mySetAutoDeleteSnapshotByTimeChangedEvent.Log(value);
    }

    public void SetAutoDeleteSnapshotTimeChanged(int daysCount)
    {
      mySetAutoDeleteSnapshotTimeChangedEvent.Log(daysCount);
    }
  }
}
