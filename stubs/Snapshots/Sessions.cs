// Stand-in for the profiler's sessions: the session index files of old session stores, the running
// sessions and the session launcher, which runs the target and records a snapshot (the profiler cannot be had here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.SnapshotManagement.Statistics;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.Viewers;
using JetBrains.DataFlow;
using JetBrains.DotTrace.Sessions.ShellComponents.FUS;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.Sessions
{
  /// <summary>
  /// The profiler version that wrote a session.
  /// </summary>
  public enum ApplicationKind
  {
    Old,
    New25or26
  }

  /// <summary>
  /// The folders where sessions were kept: earlier ones and the current one.
  /// </summary>
  public interface ISnapshotsSettingsProviderOld
  {
    IEnumerable<FileSystemPath> OldStorePaths { get; }
    IProperty<FileSystemPath> CurrentSnapshotsStore { get; }
  }

  /// <summary>
  /// A session index file: &lt;Session ApplicationKind=".." TemplateId=".."&gt;&lt;Configuration/&gt;&lt;/Session&gt;.
  /// </summary>
  public class SessionXmlWriter
  {
    private readonly FileSystemPath myFile;

    private SessionXmlWriter(FileSystemPath file, XmlDocument document)
    {
      myFile = file;
      Document = document;
    }

    public SessionXmlWriter(FileSystemPath file, ProfileConfiguration configuration, ApplicationKind kind)
      : this(file, new XmlDocument())
    {
      var session = Document.CreateElement("Session");
      session.SetAttribute("ApplicationKind", kind.ToString());
      Document.AppendChild(session);
      var element = Document.CreateElement("Configuration");
      session.AppendChild(element);
      configuration.WriteToXml(element);
    }

    public XmlDocument Document { get; }

    public readonly struct LoadResult
    {
      public LoadResult(SessionXmlWriter writer) => NotNull = writer;
      public SessionXmlWriter NotNull { get; }
      public bool IsNull => NotNull == null;
    }

    /// <summary>
    /// Empty when the file is missing or is not a session index.
    /// </summary>
    public static LoadResult TryLoadExisting(FileSystemPath file)
    {
      try
      {
        var document = new XmlDocument();
        document.Load(file.FullPath);
        return document.DocumentElement?.Name == "Session" ? new LoadResult(new SessionXmlWriter(file, document)) : default;
      }
      catch (Exception e) when (e is IOException || e is XmlException || e is UnauthorizedAccessException)
      {
        return default;
      }
    }

    /// <summary>
    /// Records the template this session became.
    /// </summary>
    public void AddSessionId(Guid templateId) => Document.DocumentElement.SetAttribute("TemplateId", templateId.ToString());

    public void FlushSessionToDisk()
    {
      myFile.Directory.CreateDirectory();
      Document.Save(myFile.FullPath);
    }
  }

  public class SessionXmlParser
  {
    private readonly XmlElement mySession;

    public SessionXmlParser(XmlDocument document)
    {
      mySession = document.DocumentElement ?? throw new ArgumentException("The session document is empty.");
    }

    // Sessions written before the kind was stored are old ones.
    public ApplicationKind ExtractApplicationKind() =>
      Enum.TryParse(mySession.GetAttribute("ApplicationKind"), out ApplicationKind kind) ? kind : ApplicationKind.Old;

    public Guid? ExtractId() => Guid.TryParse(mySession.GetAttribute("TemplateId"), out var id) ? id : (Guid?) null;

    public XmlElement ExtractConfiguration() => mySession["Configuration"];
  }
}

namespace JetBrains.DotTrace.Sessions
{
  public interface ISessionsCollection
  {
    IDataProvider<bool> HasProfilingSession { get; }
  }

  /// <summary>
  /// The profiling sessions now running.
  /// </summary>
  public class SessionsCollection : ISessionsCollection
  {
    private readonly List<object> mySessions = new List<object>();
    private readonly IDataController<bool> myHasSession = DataProviders.Create(false);

    public IDataProvider<bool> HasProfilingSession => myHasSession;

    public void Add(object session) => Update(() => mySessions.Add(session));

    public void Remove(object session) => Update(() => mySessions.Remove(session));

    private void Update(Action change)
    {
      lock (mySessions)
      {
        change();
        myHasSession.Value = mySessions.Count > 0;
      }
    }
  }
}

namespace JetBrains.DotTrace.Sessions.ShellComponents.InrenalLauncher
{
  /// <summary>
  /// Runs the target of a configuration as a plain process (no profiler can be attached here), and when it
  /// ends writes the snapshot record into the snapshots folder and opens it in the viewer.
  /// </summary>
  public class DotTraceSessionLauncher
  {
    private readonly ISnapshotsSettingsProvider mySettings;
    private readonly SessionsCollection mySessions;
    private readonly IRecentSnapshotsCollection mySnapshots;
    private readonly OpenSnapshotUtil myViewer;
    private readonly ProfilingSessionExtraInfoProvider myExtraInfo;

    public DotTraceSessionLauncher(ISnapshotsSettingsProvider settings, SessionsCollection sessions,
      IRecentSnapshotsCollection snapshots, OpenSnapshotUtil viewer, ProfilingSessionExtraInfoProvider extraInfo = null)
    {
      mySettings = settings ?? throw new ArgumentNullException(nameof(settings));
      mySessions = sessions ?? throw new ArgumentNullException(nameof(sessions));
      mySnapshots = snapshots ?? throw new ArgumentNullException(nameof(snapshots));
      myViewer = viewer ?? throw new ArgumentNullException(nameof(viewer));
      myExtraInfo = extraInfo;
    }

    /// <summary>
    /// Throws when the target cannot be started; the task ends with the written record. The list refresh, the
    /// viewer and the end of the session go to the main-thread queue.
    /// </summary>
    public Task<FileSystemPath> StartNewSession(ProfileConfiguration configuration, SnapshotOpenReason openReason)
    {
      if (configuration?.Target == null) throw new ArgumentException("The configuration has no target.", nameof(configuration));
      var start = DateTime.UtcNow;
      var process = StartOrAttach(configuration.Target);
      var target = configuration.Target is IAttachProfileTarget attach
        ? attach.ProcessInfo.Name
        : Path.GetFileNameWithoutExtension(configuration.Target.ExecutablePath);
      var record = SnapshotRecord.FromConfiguration(configuration);
      record.Template = myExtraInfo?.GetUsedTemplate()?.Name;
      record.EntryPoint = myExtraInfo?.GetEntryPoint().ToString();
      mySessions.Add(record);
      return Task.Run(async () =>
      {
        try
        {
          await process.WaitForExitAsync();
          record.StartTimeUtc = start;
          record.EndTimeUtc = record.LastAccessDate = DateTime.UtcNow;
          var folder = mySettings.SnapshotsStoragePath.Value;
          folder.CreateDirectory();
          // Named after the target and the start time; a number is added when that name is taken.
          var name = $"{target} {start.ToLocalTime():yyyy-MM-dd HH-mm-ss}";
          var file = folder.Combine(name + SnapshotRecord.Extension);
          for (var i = 2; file.ExistsFile; i++)
            file = folder.Combine($"{name} ({i}){SnapshotRecord.Extension}");
          record.Name = Path.GetFileNameWithoutExtension(file.FullPath);
          record.Write(file);
          DataPipeDispatcher.Post(() =>
          {
            mySnapshots.Refresh();
            myViewer.OpenInExternalViewerOrShowError(file, openReason.ToString());
          });
          return file;
        }
        finally
        {
          DataPipeDispatcher.Post(() => mySessions.Remove(record));
        }
      });
    }

    private static Process StartOrAttach(IProfileTarget target)
    {
      if (target is IAttachProfileTarget attach)
        return Process.GetProcessById(attach.ProcessInfo.Id);
      var info = new ProcessStartInfo(target.ExecutablePath, target.Arguments ?? "") { UseShellExecute = false };
      if (!string.IsNullOrEmpty(target.WorkingDirectory))
        info.WorkingDirectory = target.WorkingDirectory;
      return Process.Start(info) ?? throw new InvalidOperationException("Cannot start " + target.ExecutablePath);
    }
  }
}
