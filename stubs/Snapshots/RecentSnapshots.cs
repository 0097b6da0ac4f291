// Stand-in for the profiler's snapshot management: the snapshots kept in the snapshots folder, one JSON
// record file (<name>.dtp) per snapshot (the profiler cannot be had here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Xml;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;

namespace JetBrains.Common.SnapshotManagement
{
  /// <summary>
  /// A stored snapshot; IndexFilePath is its record file.
  /// </summary>
  public interface IRecentSnapshot
  {
    string Id { get; }
    IProperty<string> Name { get; }
    IProperty<bool> IsFavorite { get; }
    IProperty<bool> IsTemporary { get; }
    IProperty<bool> ShowInList { get; }
    DateTime StartTimeUtc { get; }
    DateTime EndTimeUtc { get; }
    IProperty<DateTime> LastAccessDate { get; }
    IProperty<long> Size { get; }
    IProperty<FileSystemPath> IndexFilePath { get; }
    IProperty<bool> IsIndexFileExists { get; }
    ProfileConfiguration Configuration { get; }
  }

  /// <summary>
  /// A snapshot while it is in the folder; its lifetime ends when it leaves.
  /// </summary>
  public interface ILiveRecentSnapshot : IRecentSnapshot
  {
    Lifetime Lifetime { get; }
  }

  public interface IRecentSnapshotsStorage
  {
    IEnumerable<ILiveRecentSnapshot> LoadStoredSnapshots();
  }

  public interface IRecentSnapshotsCollection
  {
    IDataProvider<IEnumerable<ILiveRecentSnapshot>> Snapshots { get; }

    /// <summary>
    /// Re-reads the folder: new records come in; removed ones stay, reported missing, until deleted from the list.
    /// </summary>
    void Refresh();

    /// <summary>
    /// Re-reads one snapshot's file state.
    /// </summary>
    void RefreshSnapshot(IRecentSnapshot snapshot);

  }

  public static class RecentSnapshotEx
  {
    public static bool IsTimeline(this IRecentSnapshot snapshot) => snapshot.Configuration?.Info is TimelineInfo;
  }

  /// <summary>
  /// The record file of one snapshot. The configuration is kept in its XML form.
  /// </summary>
  public class SnapshotRecord
  {
    public const string Extension = ".dtp";

    public string Id { get; set; } = Guid.NewGuid().ToString("N");
    public string Name { get; set; }
    public DateTime StartTimeUtc { get; set; }
    public DateTime EndTimeUtc { get; set; }
    public DateTime LastAccessDate { get; set; }
    public bool IsFavorite { get; set; }
    public bool IsTemporary { get; set; }
    public string EntryPoint { get; set; }
    public string Template { get; set; }
    public string Configuration { get; set; }

    public static SnapshotRecord FromConfiguration(ProfileConfiguration configuration)
    {
      var doc = new XmlDocument();
      var element = doc.CreateElement("Configuration");
      doc.AppendChild(element);
      configuration.WriteToXml(element);
      return new SnapshotRecord { Configuration = doc.OuterXml };
    }

    public ProfileConfiguration ReadConfiguration()
    {
      if (string.IsNullOrEmpty(Configuration))
        return null;
      var doc = new XmlDocument();
      doc.LoadXml(Configuration);
      var configuration = new ProfileConfiguration();
      configuration.ReadFromXml(new HostXmlResurrector(), doc.DocumentElement);
      return configuration;
    }

    public void Write(FileSystemPath file)
    {
      // Relaxed escaping keeps the configuration XML readable in the file.
      File.WriteAllText(file.FullPath, JsonSerializer.Serialize(this,
        new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    /// <summary>
    /// Null, with the reason in error, when the file is missing or is not a snapshot record.
    /// </summary>
    public static SnapshotRecord TryRead(FileSystemPath file, out string error)
    {
      error = null;
      try
      {
        if (!file.ExistsFile)
          error = "The file does not exist.";
        else if (!string.Equals(Path.GetExtension(file.FullPath), Extension, StringComparison.OrdinalIgnoreCase))
          error = "The file is not a snapshot.";
        else
          return JsonSerializer.Deserialize<SnapshotRecord>(File.ReadAllText(file.FullPath)) ?? throw new JsonException("empty record");
      }
      catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
      {
        error = "The snapshot is damaged: " + e.Message;
      }
      return null;
    }
  }

  /// <summary>
  /// A snapshot read from its record; edits of its name and flags are written back to the record.
  /// </summary>
  public class LiveRecentSnapshot : ILiveRecentSnapshot
  {
    private readonly SnapshotRecord myRecord;

    public LiveRecentSnapshot(LifetimeDefinition definition, FileSystemPath file, SnapshotRecord record)
    {
      Definition = definition;
      myRecord = record;
      Id = string.IsNullOrEmpty(record.Id) ? file.Name : record.Id;
      Name = new Property<string>("Name", record.Name ?? Path.GetFileNameWithoutExtension(file.FullPath));
      IsFavorite = new Property<bool>("IsFavorite", record.IsFavorite);
      IsTemporary = new Property<bool>("IsTemporary", record.IsTemporary);
      LastAccessDate = new Property<DateTime>("LastAccessDate", record.LastAccessDate);
      StartTimeUtc = record.StartTimeUtc;
      EndTimeUtc = record.EndTimeUtc;
      IndexFilePath = new Property<FileSystemPath>("IndexFilePath", file);
      Configuration = record.ReadConfiguration();
      Refresh();
      Name.Change.Advise_NoAcknowledgement(Lifetime, _ => Save());
      IsFavorite.Change.Advise_NoAcknowledgement(Lifetime, _ => Save());
      IsTemporary.Change.Advise_NoAcknowledgement(Lifetime, _ => Save());
    }

    public LifetimeDefinition Definition { get; }
    public Lifetime Lifetime => Definition.Lifetime;
    public string Id { get; }
    public IProperty<string> Name { get; }
    public IProperty<bool> IsFavorite { get; }
    public IProperty<bool> IsTemporary { get; }
    public IProperty<bool> ShowInList { get; } = new Property<bool>("ShowInList", true);
    public DateTime StartTimeUtc { get; }
    public DateTime EndTimeUtc { get; }
    public IProperty<DateTime> LastAccessDate { get; }
    public IProperty<long> Size { get; } = new Property<long>("Size", 0);
    public IProperty<FileSystemPath> IndexFilePath { get; }
    public IProperty<bool> IsIndexFileExists { get; } = new Property<bool>("IsIndexFileExists", false);
    public ProfileConfiguration Configuration { get; }

    /// <summary>
    /// Reads whether the record is still there, how large it is and when it was last opened.
    /// </summary>
    public void Refresh()
    {
      var file = IndexFilePath.Value;
      IsIndexFileExists.Value = file.ExistsFile;
      Size.Value = file.ExistsFile ? file.GetFileLength() : 0;
      var stored = SnapshotRecord.TryRead(file, out _);
      if (stored != null)
        LastAccessDate.Value = stored.LastAccessDate;
    }

    private void Save()
    {
      if (!IndexFilePath.Value.ExistsFile)
        return;
      myRecord.Name = Name.Value;
      myRecord.IsFavorite = IsFavorite.Value;
      myRecord.IsTemporary = IsTemporary.Value;
      myRecord.LastAccessDate = LastAccessDate.Value;
      myRecord.Write(IndexFilePath.Value);
    }
  }

  /// <summary>
  /// The snapshots in the folder from settings. Follows a change of the folder setting and new or removed
  /// records; with cleanup by date on, records not used for longer than the threshold (and not favorite) are deleted.
  /// </summary>
  public class RecentSnapshotsStorage : IRecentSnapshotsStorage, IRecentSnapshotsCollection
  {
    private readonly Lifetime myLifetime;
    private readonly ISnapshotsSettingsProvider mySettings;
    private readonly Dictionary<FileSystemPath, LiveRecentSnapshot> myLoaded = new Dictionary<FileSystemPath, LiveRecentSnapshot>();
    private readonly IDataController<IEnumerable<ILiveRecentSnapshot>> mySnapshots =
      DataProviders.Create<IEnumerable<ILiveRecentSnapshot>>(new ILiveRecentSnapshot[0]);
    private FileSystemWatcher myWatcher;

    public RecentSnapshotsStorage(Lifetime lifetime, ISnapshotsSettingsProvider settings)
    {
      myLifetime = lifetime;
      mySettings = settings ?? throw new ArgumentNullException(nameof(settings));
      settings.SnapshotsStoragePath.Change.Advise(lifetime, _ => Watch());
      lifetime.OnTermination(() => myWatcher?.Dispose());
    }

    public IDataProvider<IEnumerable<ILiveRecentSnapshot>> Snapshots => mySnapshots;

    public FileSystemPath Folder => mySettings.SnapshotsStoragePath.Value;

    public IEnumerable<ILiveRecentSnapshot> LoadStoredSnapshots()
    {
      Refresh();
      return mySnapshots.Value;
    }

    public void Refresh()
    {
      lock (myLoaded)
      {
        EnsureWatcher();
        var cleanupBefore = mySettings.IsAutoCleanupByDateEnabled.Value
          ? DateTime.UtcNow.AddDays(-mySettings.CleanupByDateThreshold.Value)
          : DateTime.MinValue;
        var files = Folder.GetChildFiles()
          .Where(f => string.Equals(Path.GetExtension(f.FullPath), SnapshotRecord.Extension, StringComparison.OrdinalIgnoreCase))
          .ToList();
        // A record that vanished from the current folder stays listed (its file reported missing) until deleted
        // from the list; those of an earlier folder leave.
        foreach (var gone in myLoaded.Keys.Except(files).Where(f => !Folder.Equals(f.Directory)).ToList())
        {
          myLoaded[gone].Definition.Terminate();
          myLoaded.Remove(gone);
        }
        foreach (var file in files.Where(f => !myLoaded.ContainsKey(f)))
        {
          var record = SnapshotRecord.TryRead(file, out _);
          if (record == null) continue;
          if (!record.IsFavorite && Max(record.LastAccessDate, record.EndTimeUtc) < cleanupBefore)
          {
            File.Delete(file.FullPath);
            continue;
          }
          myLoaded[file] = new LiveRecentSnapshot(new LifetimeDefinition(myLifetime), file, record);
        }
        foreach (var snapshot in myLoaded.Values)
          snapshot.Refresh();
        mySnapshots.Value = myLoaded.Values.OrderByDescending(s => s.StartTimeUtc).Cast<ILiveRecentSnapshot>().ToArray();
      }
    }

    public void RefreshSnapshot(IRecentSnapshot snapshot) => (snapshot as LiveRecentSnapshot)?.Refresh();

    private static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;

    /// <summary>
    /// Moves to the folder now in settings.
    /// </summary>
    private void Watch()
    {
      lock (myLoaded)
      {
        myWatcher?.Dispose();
        myWatcher = null;
      }
      Refresh();
    }

    /// <summary>
    /// Watches the folder for records written or removed by others.
    /// </summary>
    private void EnsureWatcher()
    {
      if (myWatcher != null || !Folder.ExistsDirectory || !myLifetime.IsAlive)
        return;
      myWatcher = new FileSystemWatcher(Folder.FullPath, "*" + SnapshotRecord.Extension);
      FileSystemEventHandler onChange = (_, __) =>
      {
        // Files may come and go while the folder is read; the next event reads it again.
        DataPipeDispatcher.Post(() =>
        {
          try { Refresh(); }
          catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { }
        });
      };
      myWatcher.Created += onChange;
      myWatcher.Deleted += onChange;
      myWatcher.Changed += onChange;
      myWatcher.Renamed += (sender, args) => onChange(sender, args);
      myWatcher.EnableRaisingEvents = true;
    }
  }
}

namespace JetBrains.DotTrace.Features.OpenSnapshotDialog
{
  public enum SnapshotType
  {
    All,
    Sampling,
    TimeBased
  }

  /// <summary>
  /// Which snapshots a list offers: those of the allowed kind, less the excluded files.
  /// </summary>
  public class SnapshotFilter
  {
    private readonly HashSet<FileSystemPath> myExcluded;

    public SnapshotFilter(SnapshotType allowedType, IEnumerable<FileSystemPath> excludedSnapshots = null)
    {
      AllowedType = allowedType;
      myExcluded = new HashSet<FileSystemPath>(excludedSnapshots ?? Enumerable.Empty<FileSystemPath>());
    }

    public SnapshotType AllowedType { get; }

    public bool IsSnapshotExcluded(FileSystemPath indexFile) => myExcluded.Contains(indexFile);
  }
}
