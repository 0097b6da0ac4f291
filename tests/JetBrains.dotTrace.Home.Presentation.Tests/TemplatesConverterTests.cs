/*
 * Checks that the templates converter turns stored profiling session files into target templates.
 * Session writes a session index file for a given target kind and application kind, and Id reads
 * back the id the converter may write into it. Convert resolves the converter from the home, then
 * pumps and sleeps until the template list reaches the expected count or about five seconds pass,
 * and sorts the result by path. The tests cover sessions in both the old and the current store,
 * the id written back, no second conversion in a reopened home, and each case that gives no
 * template.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Services;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class TemplatesConverterTests
  {
    private static FileSystemPath Session(string store, string name, string path, ApplicationKind kind = ApplicationKind.Old,
      string targetKind = "StandaloneProfilingTemplate")
    {
      // Each session file sits in its own subfolder named after the session.
      var file = FileSystemPath.Parse(Path.Combine(store, name, "sessionIndex.dtsession"));
      var configuration = new ProfileConfiguration
        { Target = new ProfileTarget { Kind = targetKind, ExecutablePath = path }, Info = new PerformanceInfo() };
      new SessionXmlWriter(file, configuration, kind).FlushSessionToDisk();
      return file;
    }

    private static Guid? Id(FileSystemPath file)
    {
      var session = SessionXmlWriter.TryLoadExisting(file);
      // Null when the file does not load as a session; otherwise whatever id the XML parser
      // extracts.
      return session.IsNull ? null : new SessionXmlParser(session.NotNull.Document).ExtractId();
    }

    // Starts the converter as the host does and waits for its batch (other tests pump the shared queue too).
    private static IProfilingTemplate[] Convert(Home home, int count)
    {
      // Resolving the converter starts it; the instance itself is not used.
      home.Get<DotTraceProfilingTemplatesConverter>();
      var templates = home.Get<ITargetSelectorModel>().ProfilingTemplates.Value;
      // At most 500 rounds of 10 ms, about 5 s, stopping once `count` templates exist.
      for (var i = 0; i < 500 && templates.Count < count; i++)
      {
        DataPipeDispatcher.Pump();
        Thread.Sleep(10);
      }
      // Sorting by path fixes the order whatever order conversion happened in.
      return templates.Items.OrderBy(t => t.ExecutablePath).ToArray();
    }

    [Fact]
    public void StartConvertsEachConvertibleSessionOnceAndWritesTheIdBack()
    {
      string folder;
      FileSystemPath oldSession, newSession;
      using (var home = new Home())
      {
        folder = home.Folder;
        var settings = home.Get<ISnapshotsSettingsProvider>();
        // The old store is read before the storage path changes, so sessions in both stores are
        // converted.
        var oldStore = Records.Folder(home);
        settings.SnapshotsStoragePath.Value = FileSystemPath.Parse(Path.Combine(folder, "NewStore"));
        var store = Records.Folder(home);
        oldSession = Session(oldStore, "old", "/bin/ls");
        newSession = Session(store, "current", "/usr/bin/env", targetKind: "CoreClrProfilingTemplate");
        var templates = Convert(home, 2);
        Assert.Equal(new[] { "/bin/ls", "/usr/bin/env" }, templates.Select(t => t.ExecutablePath));
        Assert.IsType<CoreClrProfilingTemplate>(templates[1]);
        // Each template's Id equals the id written back into the session it came from.
        Assert.Equal(templates.Select(t => (Guid?) t.Id), new[] { Id(oldSession), Id(newSession) });
      }
      // Ids taken after the first home is disposed, to compare after the second run.
      var ids = (Id(oldSession), Id(newSession));
      using (var home = new Home(folder))
      {
        // Only the new session converts in the reopened home; the two earlier ones already carry
        // ids.
        Session(Records.Folder(home), "later", "/bin/later");
        Assert.Equal(new[] { "/bin/later" }, Convert(home, 1).Select(t => t.ExecutablePath));
      }
      // Earlier sessions keep the ids they got in the first run.
      Assert.Equal(ids, (Id(oldSession), Id(newSession)));
    }

    [Theory]
    [InlineData("new25or26", false)]
    [InlineData("converted", false)]
    [InlineData("existing", false)]
    [InlineData("unknown kind", false)]
    [InlineData("no configuration", false)]
    [InlineData("damaged", false)]
    [InlineData("twin", true)]
    public void SkippedSessionsBecomeNoTemplate(string skipped, bool idWritten)
    {
      using var home = new Home();
      var store = Records.Folder(home);
      // The marker session converts in every case, so a count of 1 means the skipped session added
      // nothing.
      Session(store, "marker", "/bin/marker");
      // "twin" shares the marker's path; other cases change the application kind or the target
      // kind.
      var file = Session(store, "skipped", skipped == "twin" ? "/bin/marker" : "/bin/date",
        skipped == "new25or26" ? ApplicationKind.New25or26 : ApplicationKind.Old,
        skipped == "unknown kind" ? "SomeOtherTarget" : "StandaloneProfilingTemplate");
      if (skipped == "converted")
      {
        // "converted" already carries an id before the converter runs.
        var session = SessionXmlWriter.TryLoadExisting(file).NotNull;
        session.AddSessionId(Guid.NewGuid());
        session.FlushSessionToDisk();
      }
      if (skipped == "existing")
        home.Get<ITargetSelectorModel>().AddProfilingTemplate(
          new StandaloneProfilingTemplate { ExecutablePath = "/bin/date", Arguments = "", WorkingDirectory = "" }, true);
      if (skipped == "no configuration")
        File.WriteAllText(file.FullPath, "<Session ApplicationKind=\"Old\" />");
      if (skipped == "damaged")
        File.WriteAllText(file.FullPath, "not a session");
      var before = Id(file);
      var templates = Convert(home, skipped == "existing" ? 2 : 1);
      Assert.Equal(skipped == "existing" ? new[] { "/bin/date", "/bin/marker" } : new[] { "/bin/marker" },
        templates.Select(t => t.ExecutablePath));
      // Only "twin" gets an id written although it yields no template; in every other case the id
      // stays as it was.
      Assert.Equal(idWritten, before != Id(file));
    }
  }
}
