/*
 * Imports sessions saved in older snapshot stores as profiling templates. The constructor
 * subscribes to the target selector's template cache. After a 500 ms deferral,
 * ConvertProfilingTemplates runs on the thread pool: it scans each session folder, and
 * ConvertSession turns each unconverted session configuration into a template. Duplicates are then
 * dropped, and back on the main thread every result is added to the target selector, which is
 * flushed. Converting a session also writes the new template id into that session's index file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates.Converters;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class DotTraceProfilingTemplatesConverter
  {
    private readonly ILogger myLogger;
    private readonly ISnapshotsSettingsProviderOld myOldSettingsProvider;
    private readonly IHostXmlResurrector myHostXmlResurrector;

    public DotTraceProfilingTemplatesConverter(
      Lifetime lifetime,
      [NotNull] ILogger logger,
      [NotNull] ISnapshotsSettingsProviderOld settingsProvider,
      [NotNull] ITargetSelectorModel targetSelectorModel,
      [NotNull] IHostXmlResurrector hostXmlResurrector)
    {
      if (targetSelectorModel == null)
        throw new ArgumentNullException(nameof(targetSelectorModel));

      myLogger = logger ?? throw new ArgumentNullException(nameof(logger));
      myOldSettingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
      myHostXmlResurrector = hostXmlResurrector ?? throw new ArgumentNullException(nameof(hostXmlResurrector));

      targetSelectorModel.ProfilingTemplates
        .DeferUpdate(TimeSpan.FromMilliseconds(500))
        .SwitchToThreadPool(lifetime)
        .TransformSafe(templates => ConvertProfilingTemplates(templates).Distinct(EqualityComparer.Create<IProfilingTemplate>(
          (x, y) => x.Equals(y),
          _ => 0)).ToArray())
        .SwitchToMainThread(lifetime)
        .SubscribeFirstNotNull(lifetime, templates =>
        {
          // Each add is wrapped in logger.Catch, so one failing template does not stop the others,
          // and Flush runs once after the whole batch.
          foreach (var template in templates)
          {
            logger.Catch(() => 
              targetSelectorModel.AddProfilingTemplate(template, false));
          }

          targetSelectorModel.Flush();
        });
    }

    private IEnumerable<IProfilingTemplate> ConvertProfilingTemplates(IObservableCache<IProfilingTemplate, Guid> templates)
    {
      myLogger.Info("Started Sessions converting.");

      var convertedCount = 0;
      var skippedCount = 0;

      // Old store paths plus the current store, with nulls and repeats removed so that no folder
      // is scanned twice.
      var sessionsDirectories = myOldSettingsProvider.OldStorePaths
        .Concat(new[] { myOldSettingsProvider.CurrentSnapshotsStore.Value })
        .WhereNotNull()
        .Distinct()
        .ToArray();

      foreach (var rootPath in sessionsDirectories)
      {
        foreach (var sessionPath in rootPath.GetChildDirectories())
        {
          // Each child folder is one session. A folder with no valid index file, or one whose file
          // fails to load, is passed over and not counted as skipped.
          var indexFile = sessionPath.Combine("sessionIndex.dtsession");
          if (!indexFile.IsValidAndExistFile())
            continue;

          var sessionWriter = SessionXmlWriter.TryLoadExisting(indexFile);
          if (sessionWriter.IsNull)
            continue;

          var sessionParser = new SessionXmlParser(sessionWriter.NotNull.Document);
          var template = myLogger.CatchSilent(() => ConvertSession(sessionParser, templates));
          if (template == null)
          {
            skippedCount++;
            continue;
          }

          // The template id is saved into the session index, so ExtractId finds it on a later pass
          // and the session is not converted twice.
          sessionWriter.NotNull.AddSessionId(template.Id);
          sessionWriter.NotNull.FlushSessionToDisk();

          // This is a lazy iterator: scanning and disk writes happen only while ToArray enumerates
          // it, and the final log line runs after the last item.
          yield return template;

          convertedCount++;
        }
      }

      myLogger.Info($"Finished Sessions converting. Converted: {convertedCount}, skipped: {skippedCount} sessions.");
    }

    /// <summary>
    /// Returns null for New25or26 sessions, sessions that already have an id, configurations the
    /// converter cannot map, and templates equal to one already in the cache.
    /// </summary>
    private IProfilingTemplate ConvertSession(SessionXmlParser parser, IObservableCache<IProfilingTemplate, Guid> templates)
    {
      var applicationKind = parser.ExtractApplicationKind();
      if (applicationKind == ApplicationKind.New25or26)
        return null;

      var templateId = parser.ExtractId();
      if (templateId != null)
        return null; // this session is already converted to template

      var profileConfiguration = new ProfileConfiguration();
      profileConfiguration.ReadFromXml(myHostXmlResurrector, parser.ExtractConfiguration());

      var converter = new ProfilingTemplateFromProfileConfigurationConverter();
      var template = converter.Convert(profileConfiguration);
      if (template == null)
        return null;

      var sameTemplate = templates.Items.FirstOrDefault(b => b.Equals(template));
      if (sameTemplate != null)
        return null;

      return template;
    }
  }
}
