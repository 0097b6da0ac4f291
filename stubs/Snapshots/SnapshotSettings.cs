// Stand-in for the profiler's snapshot settings (folder and cleanup), kept in the application settings
// (the profiler cannot be had here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Util;

namespace JetBrains.Common.SnapshotManagement
{
  [SettingsKey(null, "Where snapshots are kept and when they are cleaned up")]
  public class SnapshotsSettings
  {
    // Empty means the default folder in the host's data folder.
    [SettingsEntry("", "Snapshots folder")]
    public string SnapshotsStoragePath { get; set; }

    // Earlier snapshots folders, separated by '|'; their old sessions can still be converted.
    [SettingsEntry("", "Earlier snapshots folders")]
    public string OldSnapshotsStoragePaths { get; set; }

    [SettingsEntry(false, "Delete snapshots not used for a while")]
    public bool IsAutoCleanupByDateEnabled { get; set; }

    [SettingsEntry(30, "Days after which an unused snapshot is deleted")]
    public int CleanupByDateThreshold { get; set; }
  }

  public interface ISnapshotsSettingsProvider
  {
    IProperty<FileSystemPath> SnapshotsStoragePath { get; }
    IProperty<bool> IsAutoCleanupByDateEnabled { get; }
    IProperty<int> CleanupByDateThreshold { get; }
  }

  public interface IDotTraceSnapshotsSettingsProvider : ISnapshotsSettingsProvider
  {
  }

  /// <summary>
  /// The snapshot settings as live properties over the stored entries. A change of the folder remembers
  /// the previous one among the old session stores.
  /// </summary>
  public class DotTraceSnapshotsSettingsProvider : IDotTraceSnapshotsSettingsProvider, ISnapshotsSettingsProviderOld
  {
    private readonly IProperty<string> myOldPaths;

    public DotTraceSnapshotsSettingsProvider(Lifetime lifetime, ISettingsStore settingsStore, HostInfo hostInfo)
    {
      var store = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      var defaultFolder = FileSystemPath.Parse(Path.Combine(hostInfo.LocalDataFolder, "Snapshots"));
      var storedPath = store.GetValueProperty(lifetime, (SnapshotsSettings s) => s.SnapshotsStoragePath);
      myOldPaths = store.GetValueProperty(lifetime, (SnapshotsSettings s) => s.OldSnapshotsStoragePaths);
      IsAutoCleanupByDateEnabled = store.GetValueProperty(lifetime, (SnapshotsSettings s) => s.IsAutoCleanupByDateEnabled);
      CleanupByDateThreshold = store.GetValueProperty(lifetime, (SnapshotsSettings s) => s.CleanupByDateThreshold);

      Func<string, FileSystemPath> toPath = text => string.IsNullOrEmpty(text) ? defaultFolder : FileSystemPath.TryParse(text);
      SnapshotsStoragePath = new Property<FileSystemPath>("SnapshotsStoragePath", toPath(storedPath.Value));
      // Kept in step both ways; an empty path stands for the default folder.
      storedPath.Change.Advise_NoAcknowledgement(lifetime, args => SnapshotsStoragePath.Value = toPath(args.New));
      SnapshotsStoragePath.Change.Advise_NoAcknowledgement(lifetime, args =>
      {
        var path = args.New == null || args.New.IsEmpty ? defaultFolder : args.New;
        if (args.HasOld && args.Old != null && !args.Old.Equals(path))
          myOldPaths.Value = string.Join("|", OldStorePaths.Append(args.Old).Distinct().Select(p => p.FullPath));
        storedPath.Value = path.Equals(defaultFolder) ? "" : path.FullPath;
      });
    }

    public IProperty<FileSystemPath> SnapshotsStoragePath { get; }
    public IProperty<bool> IsAutoCleanupByDateEnabled { get; }
    public IProperty<int> CleanupByDateThreshold { get; }

    public IEnumerable<FileSystemPath> OldStorePaths =>
      (myOldPaths.Value ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Select(FileSystemPath.TryParse).Where(p => !p.IsEmpty).ToList();

    public IProperty<FileSystemPath> CurrentSnapshotsStore => SnapshotsStoragePath;
  }

  /// <summary>
  /// The cleanup part of the settings page, bound to the stored settings.
  /// </summary>
  public class RecentSnapshotsCleanupSettingsVm
  {
    public RecentSnapshotsCleanupSettingsVm(Lifetime lifetime, ISnapshotsSettingsProvider settings)
    {
      IsAutoCleanupByDateEnabled = settings.IsAutoCleanupByDateEnabled.ToDataController(lifetime).PublishWriteable();
      CleanupByDateThreshold = settings.CleanupByDateThreshold.ToDataController(lifetime).PublishWriteable();
    }

    public IWriteableDataNotifier<bool> IsAutoCleanupByDateEnabled { get; }
    public IWriteableDataNotifier<int> CleanupByDateThreshold { get; }
  }
}
