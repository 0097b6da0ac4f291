/*
 * Builds a timeline UI state whose five controllers are each bound to one entry of the timeline
 * settings key in the live settings file, tied to the given lifetime, so UI edits read and write
 * those entries. The caller's expression picks which int entry backs the sampling rate. The other
 * four entries are fixed.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell;
using JetBrains.dotTrace.Home.Presentation.Models.Persistence;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.Models {
  public class MonoTimelineUiState : TimelineUiStateBase {
    internal MonoTimelineUiState() {
    }

    [PublicAPI]
    internal MonoTimelineUiState(
      Lifetime lifetime,
      SettingsFileLive liveFile,
      Expression<Func<MonoTimelineSettingsKey, int>> samplingRateSettingLambda) : this() {
      var persistentStateKey = liveFile.GetKey<MonoTimelineSettingsKey>();

      // The expression picks the sampling-rate entry. With the key's defaults, that gives 1000 for
      // SamplingRate or 8000 for the other rate entry.
      SamplingRate = persistentStateKey
        .GetProperty(samplingRateSettingLambda, lifetime)
        .ToDataController(lifetime);
      CollectNativeAllocations = persistentStateKey
        .GetProperty(key => key.CollectNativeAllocations, lifetime)
        .ToDataController(lifetime);
      IsSampleAllocationsIn = persistentStateKey
        .GetProperty(key => key.IsSampleAllocationsIn, lifetime)
        .ToDataController(lifetime);
      SampleAllocationsIn = persistentStateKey
        .GetProperty(key => key.SampleAllocationsIn, lifetime)
        .ToDataController(lifetime);
      CollectUnreleasedAllocations = persistentStateKey
        .GetProperty(key => key.CollectUnreleasedAllocations, lifetime)
        .ToDataController(lifetime);
    }
  }
}
