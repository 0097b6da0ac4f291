// Stand-in for the platform's feature-usage statistics (the platform cannot be had here): groups of
// events with typed fields, and a logger that records each event (group, event, value) in memory and
// as a line appended to a log file, so a run can read what was recorded.
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Application.Parts;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public abstract class EventField<T>
  {
    protected EventField(string name, string description)
    {
      Name = name ?? throw new ArgumentNullException(nameof(name));
      Description = description;
    }

    public string Name { get; }
    public string Description { get; }
  }

  public sealed class BooleanEventField : EventField<bool>
  {
    public BooleanEventField(string name, string description) : base(name, description)
    {
    }
  }

  public sealed class IntEventField : EventField<int>
  {
    public IntEventField(string name, string description) : base(name, description)
    {
    }
  }

  public static class EventFields
  {
    public static BooleanEventField Boolean(string name, string description) => new BooleanEventField(name, description);

    public static IntEventField Int(string name, string description) => new IntEventField(name, description);
  }

  public abstract class EventIdBase
  {
    protected EventIdBase(string eventId, string description)
    {
      EventId = eventId;
      Description = description;
    }

    public string EventId { get; }
    public string Description { get; }
    public abstract IEnumerable<string> FieldNames { get; }
  }

  /// <summary>
  /// An event with one field; Log records it through the group's logger.
  /// </summary>
  public sealed class EventId1<T> : EventIdBase
  {
    private readonly EventLog.EventLogGroup myGroup;
    private readonly EventField<T> myField;

    public EventId1(EventLog.EventLogGroup group, string eventId, string description, EventField<T> field) : base(eventId, description)
    {
      myGroup = group;
      myField = field ?? throw new ArgumentNullException(nameof(field));
    }

    public override IEnumerable<string> FieldNames => new[] { myField.Name };

    public void Log(T value) => myGroup.Logger.Log(myGroup, EventId, myField.Name, value);
  }
}

namespace JetBrains.UsageStatistics.FUS.EventLog.Fus
{
  /// <summary>
  /// One recorded event.
  /// </summary>
  public sealed record FeatureUsageEvent(DateTime Time, string GroupId, int GroupVersion, string EventId, string Field, object Value)
  {
    public override string ToString() => $"{Time:O}\t{GroupId}\t{GroupVersion}\t{EventId}\t{Field}={Value}";
  }

  /// <summary>
  /// Records events in memory and appends each as a line to the log file, when there is one: the path given,
  /// else the one in the environment variable DOTTRACE_FUS_LOG.
  /// </summary>
  public class FeatureUsageLogger
  {
    public const string LogPathVariable = "DOTTRACE_FUS_LOG";

    private readonly List<FeatureUsageEvent> myEvents = new List<FeatureUsageEvent>();

    public FeatureUsageLogger(string logPath = null)
    {
      LogPath = logPath ?? Environment.GetEnvironmentVariable(LogPathVariable);
    }

    public string LogPath { get; }

    public IReadOnlyList<FeatureUsageEvent> Events
    {
      get
      {
        lock (myEvents)
          return myEvents.ToArray();
      }
    }

    public void Log(EventLog.EventLogGroup group, string eventId, string field, object value)
    {
      var e = new FeatureUsageEvent(DateTime.Now, group.Id, group.Version, eventId, field, value);
      lock (myEvents)
      {
        myEvents.Add(e);
        if (!string.IsNullOrEmpty(LogPath))
          File.AppendAllText(LogPath, e + Environment.NewLine);
      }
    }
  }
}

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  using JetBrains.UsageStatistics.FUS.EventLog.Events;
  using JetBrains.UsageStatistics.FUS.EventLog.Fus;

  /// <summary>
  /// A versioned group of events sent through one logger. Every group created is listed in AllGroups.
  /// </summary>
  public class EventLogGroup
  {
    private static readonly List<EventLogGroup> ourAllGroups = new List<EventLogGroup>();
    private readonly List<EventIdBase> myEvents = new List<EventIdBase>();

    public EventLogGroup(string id, string description, int version, FeatureUsageLogger logger)
    {
      Id = id ?? throw new ArgumentNullException(nameof(id));
      Description = description;
      Version = version;
      Logger = logger ?? throw new ArgumentNullException(nameof(logger));
      lock (ourAllGroups)
        ourAllGroups.Add(this);
    }

    public static IReadOnlyList<EventLogGroup> AllGroups
    {
      get
      {
        lock (ourAllGroups)
          return ourAllGroups.ToArray();
      }
    }

    public string Id { get; }
    public string Description { get; }
    public int Version { get; }
    public FeatureUsageLogger Logger { get; }
    public IReadOnlyList<EventIdBase> Events => myEvents;

    public EventId1<T> RegisterEvent<T>(string eventId, string description, EventField<T> field)
    {
      var e = new EventId1<T>(this, eventId, description, field);
      myEvents.Add(e);
      return e;
    }
  }

  /// <summary>
  /// Settings of the event log (nothing to set in a console host).
  /// </summary>
  public class EventLogConfiguration
  {
  }
}

namespace JetBrains.UsageStatistics.FUS.Collectors
{
  using JetBrains.UsageStatistics.FUS.EventLog;

  /// <summary>
  /// A collector that counts feature usages in its group.
  /// </summary>
  public abstract class CounterUsagesCollector
  {
    public abstract EventLogGroup GetGroup();
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CounterUsagesCollectorAttribute : Attribute
  {
    public CounterUsagesCollectorAttribute(Instantiation instantiation)
    {
      Instantiation = instantiation;
    }

    public Instantiation Instantiation { get; }
  }
}

namespace JetBrains.UsageStatistics
{
  using JetBrains.Application.Settings;

  [SettingsKey(null, "Usage statistics")]
  public class FeedbackSettings
  {
    /// <summary>
    /// Whether anonymous usage statistics are sent; off until the user allows it.
    /// </summary>
    [SettingsEntry(false, "Send anonymous usage statistics")]
    public bool SendActivityLogs { get; set; }
  }
}
