/*
 * Drives profiling start-up through a test home and checks the configuration each profiling type
 * produces. The first test picks the second offered type on the profile screen, starts a short
 * sleeping process with a shell chosen for the current OS, checks the session, the recorded
 * template and entry point, then polls until the session ends and expects a single Sampling
 * snapshot. The theory sets one type at a time on the options model with CPU time and no
 * collect-from-start, picks a standalone target, and compares a compact string of the resulting
 * info with the expected text.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.dotTrace.Home.Presentation.FUS;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Profiler.Windows.Profiler.FUS;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class StartProfilingTests
  {
    [Fact]
    public void StartRunsTheTargetRecordsTemplateAndModeAndListsASnapshotOfTheType()
    {
      using var home = new Home();
      // The command is picked per OS so the target exits by itself after about one second.
      var windows = OperatingSystem.IsWindows();
      var template = new StandaloneProfilingTemplate
        { ExecutablePath = windows ? "powershell.exe" : "/bin/sh", Arguments = windows ? "-NoProfile -Command Start-Sleep 1" : "-c \"sleep 1\"" };
      var screen = Profile.Screen(home, template);
      var types = Profile.Types(screen);
      // Second offered type; the final assertion expects a Sampling snapshot from it.
      types.SelectedProfilingType.Value = types.ProfilingTypes.ElementAt(1);
      // Pumped so the selection is applied before the start command runs.
      DataPipeDispatcher.Pump();
      screen.StartProfilingCommand.Execute(null);
      var session = home.Get<IProfilingSession>();
      // The session is active right after Execute returns.
      Assert.True(session.IsActive.Value);
      var holder = (DotTraceProfilingSessionExtraInfoDataHolder) home.Get<IDotTraceProfilingSessionExtraInfoDataHolder>();
      Assert.Equal(typeof(StandaloneProfilingTemplate), holder.GetUsedTemplate());
      Assert.Equal(EntryPoint.DotTraceGeneral, holder.GetEntryPoint());
      var watch = Stopwatch.StartNew();
      // Polls every 50 ms, pumping each time, for at most 20 s until the target has exited and the
      // session ends.
      while (session.IsActive.Value && watch.Elapsed < TimeSpan.FromSeconds(20))
      {
        Thread.Sleep(50);
        DataPipeDispatcher.Pump();
      }
      // One more pump after the loop so the snapshot list gets the update queued when the session
      // ended.
      DataPipeDispatcher.Pump();
      // Assert.Single fails on zero or on more than one snapshot.
      Assert.Equal(ProfileType.Sampling, Assert.Single(home.Get<DotTraceSnapshotListModel>().Models.Value).ProfilingType);
    }

    [Theory]
    [InlineData("Disabled", "NotSupportedException")]
    [InlineData("NetWinSampling", "Sampling CpuTime False False False")]
    [InlineData("NetUnixSampling", "Sampling CpuTime False False False")]
    [InlineData("NetWinTracing", "Tracing CpuTime True True False")]
    [InlineData("NetUnixTracing", "Tracing WallTime True True False")]
    [InlineData("NetWinLineByLine", "SourceCode CpuTime True True True")]
    [InlineData("NetUnixLineByLine", "SourceCode WallTime True True True")]
    [InlineData("NetWinTimeline", "Kernel+DebugOutput+TPL+DotNetRuntime+DotNetRundown 1000 False")]
    [InlineData("UnrealWinTimeline", "Kernel+DotNetRuntime+DotNetRundown 1000 False")]
    [InlineData("NetUnixTimeline", "EventPipe+DotNetRuntime+TPL 0 False")]
    [InlineData("MonoWinTimeline", "Kernel+DebugOutput+TPL 1000 True")]
    [InlineData("UnityWinTimeline", "Kernel+DebugOutput+TPL 1000 True")]
    [InlineData("MonoUnixTimeline", " 0 False")]
    public void EachTypeGivesItsInfo(string type, string info)
    {
      using var home = new Home();
      var lifetime = home.Get<Lifetime>();
      var settings = home.Get<DotTraceProfilerProductSettings>();
      // Maps the theory name to an instance; Windows Timeline types need the home's lifetime and
      // settings, and any name not listed, here "MonoUnixTimeline", takes the default arm.
      IProfilingType profilingType = type switch
      {
        "Disabled" => new DisabledProfilingType(ProfileType.Sampling, "reason"),
        "NetWinSampling" => NetWinSamplingProfilingType.Instance,
        "NetUnixSampling" => NetUnixSamplingProfilingType.Instance,
        "NetWinTracing" => new NetWinTracingProfilingType(),
        "NetUnixTracing" => new NetUnixTracingProfilingType(),
        "NetWinLineByLine" => new NetWinLineByLineProfilingType(),
        "NetUnixLineByLine" => new NetUnixLineByLineProfilingType(),
        "NetWinTimeline" => new NetWinTimelineProfilingType(lifetime, settings),
        "UnrealWinTimeline" => new UnrealWinTimelineProfilingType(lifetime, settings),
        "NetUnixTimeline" => NetUnixTimelineProfilingType.Instance,
        "MonoWinTimeline" => new MonoWinTimelineProfilingType(lifetime, settings),
        "UnityWinTimeline" => new UnityWinTimelineProfilingType(lifetime, settings),
        _ => new MonoUnixTimelineProfilingType()
      };
      // High accuracy is turned on only for tracing and line-by-line types; their expected strings
      // show True in the third field.
      if (profilingType is NetTracingProfilingTypeBase tracing) tracing.HighAccuracy.Value = true;
      if (profilingType is NetLineByLineProfilingTypeBase lineByLine) lineByLine.HighAccuracy.Value = true;
      var model = home.Get<DotTraceProfilingOptionsModel>();
      model.SelectedProfilingType.Value = profilingType;
      // CPU time is asked for every type, yet Unix tracing and line-by-line report WallTime, e.g.
      // "Tracing WallTime True True False".
      model.SelectedMeterKind.Value = MeterKind.CpuTime;
      // With collect-from-start off, the last assertion expects StartImmediately false for every
      // info.
      model.CollectFromStart.Value = false;
      // The configuration is taken for a standalone target selected here.
      home.Get<ProfileTargetSelector>().Select(new StandaloneProfilingTemplate { ExecutablePath = "/s" });
      var provider = home.Get<IProfileConfigurationProvider>();
      // The disabled type makes GetProfileConfiguration throw, so that case ends here.
      if (info == "NotSupportedException")
      {
        Assert.Throws<NotSupportedException>(() => provider.GetProfileConfiguration());
        return;
      }
      var result = provider.GetProfileConfiguration().Info;
      // Performance info becomes measure, meter, precision, JIT inlining and whether InjectInfo is
      // set; timeline info becomes providers joined by "+", samples per second and native flag, so
      // no providers gives a leading space as in " 0 False". Any other info gives null and fails.
      Assert.Equal(info, result switch
      {
        PerformanceInfo p => $"{p.MeasureType} {p.MeterKind} {p.PrecisionMode} {p.EnableJitInlining} {p.InjectInfo != null}",
        TimelineInfo t => $"{string.Join("+", t.Providers)} {t.SamplesPerSec} {t.ProfileNative}",
        _ => null
      });
      // The cast throws if the info is neither kind.
      Assert.False(result is PerformanceInfo performance ? performance.StartImmediately : ((TimelineInfo) result).StartImmediately);
    }
  }
}
