/*
 * Holds the home screen's profiling choices and per-mode settings as data controllers bound to
 * properties of a live settings file, so that edits are persisted. The public constructor opens
 * one file per scope and reads a key for the top-level selections. It then hands the same file to
 * each per-mode state object, which reads its own key. NullState uses the private constructor
 * instead: it creates five per-mode objects with no file behind them and leaves the other
 * properties unset.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell;
using JetBrains.dotTrace.Home.Presentation.Models.Persistence;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.Models
{
  public class DotTraceProfilingUiState : ProfilingUiStateBase
  {
    public IDataController<bool> CollectFromStart { get; }
    public IDataController<ProfileType> SelectedProfileType { get; }
    public IDataController<MeterKind> SelectedMeterKind { get; }
    public NetTimelineUiState NetTimeLineState { get; }
    public NetTimelineUiState UnrealTimeLineState { get; }
    public NetSamplingUiState NetSamplingState { get; }
    public NetTracingUiState NetTracingLineState { get; }
    public NetLineByLineUiState NetLineByLineState { get; }
    public MonoTimelineUiState MonoTimelineState { get; }
    public MonoTimelineUiState UnityTimelineState { get; }

    /// <summary>
    /// Shared instance built without a settings file, for code paths that need a state object but
    /// no persistence.
    /// </summary>
    public static DotTraceProfilingUiState NullState = new DotTraceProfilingUiState();

    /// <summary>
    /// Base file name; any scope other than Default appends a suffix to it.
    /// </summary>
    private const string ModelFileName = "homeUiState";

    private DotTraceProfilingUiState()
    {
      NetTimeLineState = new NetTimelineUiState();
      NetSamplingState = new NetSamplingUiState();
      NetTracingLineState = new NetTracingUiState();
      NetLineByLineState = new NetLineByLineUiState();
      MonoTimelineState = new MonoTimelineUiState();
    }

    public DotTraceProfilingUiState(Lifetime lifetime, [NotNull] HostInfo hostInfo,
      [NotNull] ISettingsFactory settingsFactory, UiStateScope scope = UiStateScope.Default)
    {
      if (hostInfo == null)
        throw new ArgumentNullException(nameof(hostInfo));

      if (settingsFactory == null)
        throw new ArgumentNullException(nameof(settingsFactory));

      // For example, scope Default gives "homeUiState" and any other scope X gives
      // "homeUiState_X", so each scope persists to its own file.
      var name = scope == UiStateScope.Default ? ModelFileName : $"{ModelFileName}_{scope}";
      var fileName = ModelStorageUtil.GetModelFilePath(hostInfo, "dotTrace", name);
      // The folder is created first so that opening the settings file below has a directory to
      // write into.
      fileName.Directory.CreateDirectory();
      // The cast to SettingsFileLive throws if the factory returns another type; the per-mode
      // states below take this concrete type.
      var file = (SettingsFileLive) settingsFactory.OpenLiveSettingsFileOneWayAggressiveFlushing(fileName, lifetime);
      var key = file.GetKey<DotTraceProfilingUiStateSettingsKey>();

      // Each selection becomes a controller that reads and writes its property on the key for as
      // long as lifetime lasts.
      SelectedRunConfig = key.GetProperty(lifetime, key1 => key1.SelectedRunConfig).ToDataController(lifetime);
      SelectedProcessName = key.GetProperty(lifetime, key1 => key1.SelectedProcessName).ToDataController(lifetime);
      SelectedProfileTargetType =
        key.GetProperty(lifetime, key1 => key1.SelectedProfileTargetType).ToDataController(lifetime);
      SelectedProcessFilter = key.GetProperty(lifetime, key1 => key1.SelectedProcessFilter).ToDataController(lifetime);
      CollectFromStart = key.GetProperty(lifetime, key1 => key1.CollectFromStart).ToDataController(lifetime);
      SelectedControlKind = key.GetProperty(lifetime, key1 => key1.SelectedControlKind).ToDataController(lifetime);
      SelectedProfileType = key.GetProperty(lifetime, key1 => key1.SelectedProfileType).ToDataController(lifetime);
      SelectedMeterKind = key.GetProperty(lifetime, key1 => key1.SelectedMeterKind).ToDataController(lifetime);
      // Timeline states share one class but bind different sampling-rate properties: .NET and
      // Unreal here, Mono and Unity below.
      NetTimeLineState = new NetTimelineUiState(lifetime, file, key1 => key1.SamplingRate);
      UnrealTimeLineState = new NetTimelineUiState(lifetime, file, key1 => key1.UnrealSamplingRate);
      // These states read their own keys from the same file, so all settings for this scope end up
      // in one file.
      NetSamplingState = new NetSamplingUiState(lifetime, file);
      NetTracingLineState = new NetTracingUiState(lifetime, file);
      NetLineByLineState = new NetLineByLineUiState(lifetime, file);
      MonoTimelineState = new MonoTimelineUiState(lifetime, file, key1 => key1.SamplingRate);
      UnityTimelineState = new MonoTimelineUiState(lifetime, file, key1 => key1.UnitySamplingRate);
    }
  }
}
