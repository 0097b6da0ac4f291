// Stand-in for the application's settings engine (the platform cannot be had here): keys and entries declared
// by attributes, stored as one JSON file per store ("Key.Entry" -> value) that is rewritten on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Application.Settings
{
  /// <summary>
  /// Marks a class whose properties are settings entries.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class SettingsKeyAttribute : Attribute
  {
    public SettingsKeyAttribute(Type parent, Type resourceType, string descriptionResourceName)
    {
    }

    public SettingsKeyAttribute(Type resourceType, string descriptionResourceName)
    {
    }
  }

  /// <summary>
  /// Marks a settings entry and gives the value it has until one is stored.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class SettingsEntryAttribute : Attribute
  {
    public SettingsEntryAttribute(object defaultValue, Type resourceType, string descriptionResourceName)
    {
      DefaultValue = defaultValue;
    }

    public SettingsEntryAttribute(object defaultValue, string description) : this(defaultValue, null, description)
    {
    }

    public object DefaultValue { get; }
  }

  /// <summary>
  /// A settings key class: resolves its entries to stored paths and defaults.
  /// </summary>
  public sealed class SettingsKey
  {
    private SettingsKey(Type keyType)
    {
      KeyType = keyType;
    }

    public Type KeyType { get; }

    public static SettingsKey Of(Type keyType) => new SettingsKey(keyType ?? throw new ArgumentNullException(nameof(keyType)));

    /// <summary>
    /// The stored path ("Key.Entry") of the entry the lambda reads, and its declared default.
    /// </summary>
    public string GetEntryPath(LambdaExpression entry, out object defaultValue)
    {
      var body = entry.Body is UnaryExpression unary ? unary.Operand : entry.Body;
      if (!(body is MemberExpression member) || !(member.Member is PropertyInfo property))
        throw new ArgumentException("The lambda must read one property of " + KeyType.Name + ": " + entry, nameof(entry));
      defaultValue = property.GetCustomAttribute<SettingsEntryAttribute>(true)?.DefaultValue;
      return KeyType.Name + "." + property.Name;
    }
  }

  public sealed class ContextRange
  {
    private ContextRange()
    {
    }

    public static ContextRange ApplicationWide { get; } = new ContextRange();
  }

  [Flags]
  public enum BindToContextFlags
  {
    None = 0,
    Normal = None
  }

  /// <summary>
  /// A settings store bound to a context; its properties read and write the stored entries live.
  /// </summary>
  public interface IContextBoundSettingsStoreLive
  {
    /// <summary>
    /// The entry as a property that reads the stored value (or the declared default) and stores each change.
    /// </summary>
    IProperty<TValue> GetValueProperty<TKey, TValue>(Lifetime lifetime, Expression<Func<TKey, TValue>> entry,
      IDictionary<SettingsKey, object> indices = null);

    /// <summary>
    /// A free-form stored slot (e.g. a list's sort order) as a live property.
    /// </summary>
    IProperty<TValue> GetSlotProperty<TValue>(Lifetime lifetime, string slot, TValue defaultValue);
  }

  public interface ISettingsStore
  {
    IContextBoundSettingsStoreLive BindToContextLive(Lifetime lifetime, ContextRange range,
      BindToContextFlags flags = BindToContextFlags.Normal);
  }

  /// <summary>
  /// The application-wide settings, kept in GlobalSettings.json in the given folder.
  /// </summary>
  public class SettingsStore : ISettingsStore
  {
    private readonly SettingsStorage myStorage;

    public SettingsStore(FileSystemPath folder)
    {
      if (folder == null || folder.IsEmpty)
        throw new ArgumentException("A settings folder is required.", nameof(folder));
      myStorage = new SettingsStorage(folder.Combine("GlobalSettings.json"));
    }

    // There is only one context, so every binding sees the same entries.
    public IContextBoundSettingsStoreLive BindToContextLive(Lifetime lifetime, ContextRange range,
      BindToContextFlags flags = BindToContextFlags.Normal) => myStorage;
  }

  /// <summary>
  /// One JSON file of entries. Each entry has one shared live property, so all its bindings stay in step.
  /// </summary>
  public sealed class SettingsStorage : IContextBoundSettingsStoreLive
  {
    private static readonly ILogger ourLog = Logger.GetLogger("JetBrains.Application.Settings");

    private static readonly JsonSerializerOptions ourJsonOptions = new JsonSerializerOptions
    {
      WriteIndented = true,
      Converters = { new JsonStringEnumConverter(), new FileSystemPathConverter() }
    };

    private readonly FileSystemPath myFile;
    private readonly SortedDictionary<string, JsonNode> myValues = new SortedDictionary<string, JsonNode>(StringComparer.Ordinal);
    private readonly Dictionary<string, object> myProperties = new Dictionary<string, object>();

    public SettingsStorage(FileSystemPath file)
    {
      myFile = file;
      if (!file.ExistsFile)
        return;
      try
      {
        foreach (var pair in JsonNode.Parse(File.ReadAllText(file.FullPath)).AsObject())
          myValues[pair.Key] = pair.Value?.DeepClone();
      }
      catch (Exception e) when (e is JsonException || e is InvalidOperationException)
      {
        // A damaged file is read as empty, so every entry starts from its default.
        ourLog.Warn($"Settings file '{file}' is unreadable: {e.Message}");
      }
    }

    public IProperty<TValue> GetValueProperty<TKey, TValue>(Lifetime lifetime, Expression<Func<TKey, TValue>> entry,
      IDictionary<SettingsKey, object> indices = null)
    {
      // Every caller passes no indices, so an entry has one stored value.
      var path = SettingsKey.Of(typeof(TKey)).GetEntryPath(entry, out var defaultValue);
      return GetProperty(path, ConvertDefault<TValue>(defaultValue));
    }

    public IProperty<TValue> GetSlotProperty<TValue>(Lifetime lifetime, string slot, TValue defaultValue) =>
      GetProperty("Slots." + slot, defaultValue);

    private IProperty<TValue> GetProperty<TValue>(string path, TValue defaultValue)
    {
      lock (myProperties)
      {
        if (myProperties.TryGetValue(path, out var existing))
          return (IProperty<TValue>) existing;
        var property = new Property<TValue>(path, Read(path, defaultValue));
        property.Change.Advise_NoAcknowledgement(Lifetime.Eternal, args => Write(path, args.New));
        myProperties.Add(path, property);
        return property;
      }
    }

    private TValue Read<TValue>(string path, TValue defaultValue)
    {
      lock (myValues)
      {
        if (!myValues.TryGetValue(path, out var node))
          return defaultValue;
        try
        {
          return node == null ? default : node.Deserialize<TValue>(ourJsonOptions);
        }
        catch (Exception e) when (e is JsonException || e is NotSupportedException)
        {
          ourLog.Warn($"Stored value of '{path}' is unreadable, using the default: {e.Message}");
          return defaultValue;
        }
      }
    }

    private void Write<TValue>(string path, TValue value)
    {
      lock (myValues)
      {
        try
        {
          myValues[path] = JsonSerializer.SerializeToNode(value, ourJsonOptions);
        }
        catch (Exception e) when (e is JsonException || e is NotSupportedException)
        {
          ourLog.Warn($"Value of '{path}' cannot be stored: {e.Message}");
          return;
        }
        var root = new JsonObject();
        foreach (var pair in myValues)
          root[pair.Key] = pair.Value?.DeepClone();
        myFile.Directory.CreateDirectory();
        File.WriteAllText(myFile.FullPath, root.ToJsonString(ourJsonOptions));
      }
    }

    private static TValue ConvertDefault<TValue>(object value)
    {
      if (value == null)
        return default;
      if (value is TValue typed)
        return typed;
      var type = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);
      return (TValue) (type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
    }

    /// <summary>
    /// Stores a path as its text.
    /// </summary>
    private sealed class FileSystemPathConverter : JsonConverter<FileSystemPath>
    {
      public override FileSystemPath Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        FileSystemPath.TryParse(reader.GetString());

      public override void Write(Utf8JsonWriter writer, FileSystemPath value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.FullPath);
    }
  }
}
