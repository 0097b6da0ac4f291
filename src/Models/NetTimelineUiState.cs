/*
 * Builds the .NET timeline UI state, binding each controller to one entry of the .NET timeline
 * settings key in the live settings file under the given lifetime. It covers the five entries of
 * the shared base plus two of its own. The sampling-rate entry is chosen by the caller's
 * expression.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell;
using JetBrains.dotTrace.Home.Presentation.Models.Persistence;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.Models {
  public class NetTimelineUiState : TimelineUiStateBase {
    [PublicAPI]
    internal NetTimelineUiState() {
    }

    [PublicAPI]
    internal NetTimelineUiState(
      Lifetime lifetime,
      SettingsFileLive liveFile,
      Expression<Func<NetTimelineSettingsKey, int>> samplingRateSettingLambda) : this() {
      var persistentStateKey = liveFile.GetKey<NetTimelineSettingsKey>();

      // With the key's defaults, this reads 1000 when the expression names SamplingRate and 8000
      // when it names UnrealSamplingRate.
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
      CollectTPLEvents = persistentStateKey
        .GetProperty(key => key.CollectTPLEvents, lifetime)
        .ToDataController(lifetime);
      CollectDebugOutput = persistentStateKey
        .GetProperty(key => key.CollectDebugOutput, lifetime)
        .ToDataController(lifetime);
    }

    /// <summary>
    /// These two live on this class rather than the base because only this settings key has
    /// matching entries. The parameterless constructor leaves them, and the base controllers, null.
    /// </summary>
    public IDataController<bool> CollectTPLEvents {
      get;
    }

    public IDataController<bool> CollectDebugOutput {
      get;
    }
  }
}
