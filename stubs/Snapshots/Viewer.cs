// Stand-in for the profiler's snapshot viewer, its file types, the snapshot cache folder and the
// application icon extractor (the profiler cannot be had here).
using System;
using System.IO;
using System.Threading.Tasks;
using JetBrains.Application.DataContext;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Windows.Info;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Common.SnapshotManagement.Statistics
{
  /// <summary>
  /// Why a snapshot was opened, as reported to usage statistics.
  /// </summary>
  public enum SnapshotOpenReason
  {
    AbAfterProfiling,
    AbFromSession,
    AbOpenDialog
  }
}

namespace JetBrains.Common.SnapshotManagement
{
  /// <summary>
  /// What a snapshot list does with a snapshot.
  /// </summary>
  public interface IRecentSnapshotsUtils
  {
  }

  public class RecentSnapshotsUtils : IRecentSnapshotsUtils
  {
    /// <summary>
    /// The data key under which a view tells why it opens a snapshot.
    /// </summary>
    public static readonly DataConstant<string> ArtifactOpenOriginData = new DataConstant<string>("ArtifactOpenOrigin");
  }
}

namespace JetBrains.Common.Util.Shell.Viewers
{
  /// <summary>
  /// Opens a snapshot in the viewer: checks the record, marks it used and reports the opening as a line
  /// of output, or reports why it cannot be opened.
  /// </summary>
  public class OpenSnapshotUtil
  {
    private readonly TextWriter myOutput;

    public OpenSnapshotUtil(TextWriter output = null)
    {
      myOutput = output ?? Console.Out;
    }

    public bool OpenInExternalViewerOrShowError(FileSystemPath snapshotPath, string openReason = null)
    {
      var record = SnapshotRecord.TryRead(snapshotPath, out var error);
      if (record == null)
      {
        myOutput.WriteLine($"Cannot open snapshot '{snapshotPath}': {error}");
        return false;
      }
      record.LastAccessDate = DateTime.UtcNow;
      record.Write(snapshotPath);
      var info = record.ReadConfiguration()?.Info;
      var kind = info is PerformanceInfo performance ? $"{performance.MeasureType}, {performance.MeterKind}" : info is TimelineInfo ? "Timeline" : "unknown kind";
      myOutput.WriteLine($"Opened snapshot '{record.Name}' ({kind}) from '{snapshotPath}' in the viewer" +
        (string.IsNullOrEmpty(openReason) ? "." : $" ({openReason})."));
      return true;
    }
  }
}

namespace JetBrains.DotTrace.Features.Util
{
  public class SnapshotFileType
  {
    public SnapshotFileType(string displayName, params string[] extensions)
    {
      DisplayName = displayName;
      Extensions = extensions;
    }

    public string DisplayName { get; }
    public string[] Extensions { get; }
  }

  /// <summary>
  /// The files the viewer opens.
  /// </summary>
  public static class SnapshotFileTypes
  {
    public static readonly SnapshotFileType[] SnapshotFileTypeFilters =
    {
      new SnapshotFileType("Snapshots", SnapshotRecord.Extension),
      new SnapshotFileType("All Files", "*")
    };
  }
}

namespace JetBrains.DotTrace.Common.DalInterface.Cache
{
  using JetBrains.Application.BuildScript.Application;

  /// <summary>
  /// The folder where the viewer caches data of opened snapshots.
  /// </summary>
  public interface ICacheStorageDir
  {
    FileSystemPath Path { get; }
    void ClearCache();
  }

  public class CacheStorageDir : ICacheStorageDir
  {
    public CacheStorageDir(HostInfo hostInfo)
    {
      Path = FileSystemPath.Parse(System.IO.Path.Combine(hostInfo.LocalDataFolder, "Cache"));
    }

    public FileSystemPath Path { get; }

    public void ClearCache()
    {
      foreach (var directory in Path.GetChildDirectories())
        Directory.Delete(directory.FullPath, true);
      foreach (var file in Path.GetChildFiles())
        File.Delete(file.FullPath);
    }
  }
}

namespace JetBrains.Common.Util.Shell.IconExtractor
{
  /// <summary>
  /// The icon of a program file.
  /// </summary>
  public sealed class AppIconId : IconId
  {
    public AppIconId(FileSystemPath file) => File = file;

    public FileSystemPath File { get; }

    public override string ToString() => "icon of " + File.FullPath;
  }

  public interface IAsyncAppIconExtractor
  {
    IDataProvider<IconId> GetAppIcon(Lifetime lifetime, IRecentSnapshot snapshot);
  }

  /// <summary>
  /// Finds, off the calling thread, the icon of the program a snapshot was taken of; null while looking
  /// and when the program file is gone.
  /// </summary>
  public class AsyncAppIconExtractor : IAsyncAppIconExtractor
  {
    public IDataProvider<IconId> GetAppIcon(Lifetime lifetime, IRecentSnapshot snapshot)
    {
      var icon = DataProviders.Create<IconId>(null);
      var executable = snapshot.Configuration?.Target?.ExecutablePath;
      if (!string.IsNullOrEmpty(executable))
        Task.Run(() =>
        {
          var file = FileSystemPath.TryParse(executable);
          if (file.ExistsFile)
            DataPipeDispatcher.Post(() =>
            {
              if (lifetime.IsAlive)
                icon.Value = new AppIconId(file);
            });
        });
      return icon;
    }
  }
}
