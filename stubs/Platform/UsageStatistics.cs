// Stand-in for the platform's feature-usage statistics (the platform cannot be had here): groups of
// events with typed fields, and a logger that records each event (group, event, value) as a line
// appended to a log file, so a run can read what was recorded.
using System;
using System.IO;
using JetBrains.Application.Parts;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public abstract class EventField<T>
  {
    protected EventField(string name)
    {
      Name = name ?? throw new ArgumentNullException(nameof(name));
    }

    public string Name { get; }
  }

  public sealed class BooleanEventField : EventField<bool>
  {
    public BooleanEventField(string name) : base(name)
    {
    }
  }

  public sealed class IntEventField : EventField<int>
  {
    public IntEventField(string name) : base(name)
    {
    }
  }

  public static class EventFields
  {
    public static BooleanEventField Boolean(string name, string description) => new BooleanEventField(name);

    public static IntEventField Int(string name, string description) => new IntEventField(name);
  }

  public abstract class EventIdBase
  {
    protected EventIdBase(string eventId)
    {
      EventId = eventId;
    }

    public string EventId { get; }
  }

  /// <summary>
  /// An event with one field; Log records it through the group's logger.
  /// </summary>
  public sealed class EventId1<T> : EventIdBase
  {
    private readonly EventLog.EventLogGroup myGroup;
    private readonly EventField<T> myField;

    public EventId1(EventLog.EventLogGroup group, string eventId, EventField<T> field) : base(eventId)
    {
      myGroup = group;
      myField = field ?? throw new ArgumentNullException(nameof(field));
    }

    public void Log(T value) => myGroup.Logger.Log(myGroup, EventId, myField.Name, value);
  }
}

namespace JetBrains.UsageStatistics.FUS.EventLog.Fus
{
  /// <summary>
  /// Appends each event as a line (time, group, version, event, field=value) to the log file.
  /// </summary>
  public class FeatureUsageLogger
  {
    private readonly object myLock = new object();
    private readonly string myLogPath;

    public FeatureUsageLogger(string logPath)
    {
      myLogPath = logPath ?? throw new ArgumentNullException(nameof(logPath));
    }

    public void Log(EventLog.EventLogGroup group, string eventId, string field, object value)
    {
      var line = $"{DateTime.Now:O}\t{group.Id}\t{group.Version}\t{eventId}\t{field}={value}";
      lock (myLock)
        File.AppendAllText(myLogPath, line + Environment.NewLine);
    }
  }
}

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  using JetBrains.UsageStatistics.FUS.EventLog.Events;
  using JetBrains.UsageStatistics.FUS.EventLog.Fus;

  /// <summary>
  /// A versioned group of events sent through one logger.
  /// </summary>
  public class EventLogGroup
  {
    public EventLogGroup(string id, string description, int version, FeatureUsageLogger logger)
    {
      Id = id ?? throw new ArgumentNullException(nameof(id));
      Version = version;
      Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public string Id { get; }
    public int Version { get; }
    public FeatureUsageLogger Logger { get; }

    public EventId1<T> RegisterEvent<T>(string eventId, string description, EventField<T> field) =>
      new EventId1<T>(this, eventId, field);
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
    }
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
