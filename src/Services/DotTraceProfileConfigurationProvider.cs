/*
 * Turns the profiling options chosen in the UI into the IInfo settings object a profiling
 * configuration is built from. GetInfo overrides ProfileConfigurationProviderBase and passes the
 * currently selected profiling type to a fresh visitor over the options model. Each visitor
 * overload maps one profiling type by combining that type's own settings with shared options such
 * as the meter kind. Performance types yield PerformanceInfo and timeline types yield
 * TimelineInfo. Every produced object takes StartImmediately from CollectFromStart.
 */
using System;
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class DotTraceProfileConfigurationProvider : ProfileConfigurationProviderBase
  {
    private readonly DotTraceProfilingOptionsModel myProfilingOptions;

    /// <summary>
    /// The base constructor runs before this body, so the base receives a null profilingOptions
    /// before the check below can throw.
    /// </summary>
    public DotTraceProfileConfigurationProvider(Lifetime lifetime, [NotNull] ProfileTargetSelector target, [NotNull] DotTraceProfilingOptionsModel profilingOptions, [NotNull] ICoreHostOptionsProvider coreHostOptionsProvider, [NotNull] IHostProvider hostProvider, [NotNull] IProfileTargetElevationManager profileTargetElevationManager) : base(lifetime, target, hostProvider, profilingOptions, coreHostOptionsProvider, profileTargetElevationManager)
    {
      myProfilingOptions = profilingOptions ?? throw new ArgumentNullException(nameof(profilingOptions));
    }

    /// <summary>
    /// A new visitor is built on every call and reads option values at that moment, so the result
    /// reflects the current settings rather than those at construction.
    /// </summary>
    protected override IInfo GetInfo()
    {
      var infoBuilder = new ProfilingTypeToIInfoVisitor(myProfilingOptions);
      return infoBuilder.Visit(myProfilingOptions.SelectedProfilingType.Value);
    }

    private class ProfilingTypeToIInfoVisitor : ProfilingTypeVisitorBase<IInfo>
    {
      private readonly DotTraceProfilingOptionsModel myProfilingOptions;

      public ProfilingTypeToIInfoVisitor(DotTraceProfilingOptionsModel profilingOptions)
      {
        myProfilingOptions = profilingOptions;
      }

      /// <summary>
      /// No configuration exists for disabled profiling, so GetInfo throws NotSupportedException
      /// whenever the selected type is DisabledProfilingType.
      /// </summary>
      public override IInfo Visit(DisabledProfilingType profilingType)
      {
        throw new NotSupportedException();
      }

      /// <summary>
      /// Only the Windows sampling mapping sets UseStackWalkSyncOnWindows; the Unix sampling
      /// overload is otherwise the same and also honours the chosen meter kind.
      /// </summary>
      public override IInfo Visit(NetWinSamplingProfilingType profilingType)
      {
        return new PerformanceInfo
        {
          MeasureType = MeasureType.Sampling,
          MeterKind = myProfilingOptions.SelectedMeterKind.Value,
          StartImmediately = myProfilingOptions.CollectFromStart.Value,
          UseStackWalkSyncOnWindows = profilingType.UseStackWalkSyncOnWindows.Value,
        };
      }

      public override IInfo Visit(NetUnixSamplingProfilingType profilingType)
      {
        return new PerformanceInfo
        {
          MeasureType = MeasureType.Sampling,
          MeterKind = myProfilingOptions.SelectedMeterKind.Value,
          StartImmediately = myProfilingOptions.CollectFromStart.Value,
        };
      }

      /// <summary>
      /// Tracing sets PrecisionMode from HighAccuracy and EnableJitInlining from EnableInlining, on
      /// top of the sampling fields.
      /// </summary>
      public override IInfo Visit(NetWinTracingProfilingType profilingType)
      {
        return new PerformanceInfo
        {
          MeasureType = MeasureType.Tracing,
          MeterKind = myProfilingOptions.SelectedMeterKind.Value,
          PrecisionMode = profilingType.HighAccuracy.Value,
          EnableJitInlining = profilingType.EnableInlining.Value,
          StartImmediately = myProfilingOptions.CollectFromStart.Value,
        };
      }

      /// <summary>
      /// Unlike the Windows tracing overload, this ignores SelectedMeterKind and always sets
      /// WallTime, as the Unix line-by-line overload does.
      /// </summary>
      public override IInfo Visit(NetUnixTracingProfilingType profilingType)
      {
        return new PerformanceInfo
        {
          MeasureType = MeasureType.Tracing,
          MeterKind = MeterKind.WallTime,
          PrecisionMode = profilingType.HighAccuracy.Value,
          EnableJitInlining = profilingType.EnableInlining.Value,
          StartImmediately = myProfilingOptions.CollectFromStart.Value,
        };
      }

      /// <summary>
      /// Line-by-line is the tracing mapping plus an InjectInfo that carries the type's scope and
      /// symbol search settings.
      /// </summary>
      public override IInfo Visit(NetWinLineByLineProfilingType profilingType)
      {
        return new PerformanceInfo
        {
          MeasureType = MeasureType.SourceCode,
          MeterKind = myProfilingOptions.SelectedMeterKind.Value,
          PrecisionMode = profilingType.HighAccuracy.Value,
          EnableJitInlining = profilingType.EnableInlining.Value,
          StartImmediately = myProfilingOptions.CollectFromStart.Value,
          InjectInfo = new InjectInfo()
          {
            Scope = profilingType.ScopeInfo.Value,
            SymbolSearch = profilingType.SymbolSearchInfo.Value
          }
        };
      }

      public override IInfo Visit(NetUnixLineByLineProfilingType profilingType)
      {
        return new PerformanceInfo
        {
          MeasureType = MeasureType.SourceCode,
          // On Unix we do not have neither Process Time nor Thread Time meters,
          // The only meter available is Wall Time which should be used internally.
          MeterKind = MeterKind.WallTime,
          PrecisionMode = profilingType.HighAccuracy.Value,
          EnableJitInlining = profilingType.EnableInlining.Value,
          StartImmediately = myProfilingOptions.CollectFromStart.Value,
          InjectInfo = new InjectInfo()
          {
            Scope = profilingType.ScopeInfo.Value,
            SymbolSearch = profilingType.SymbolSearchInfo.Value
          }
        };
      }

      /// <summary>
      /// The three flags choose which event providers GetProvidersForWindows enables, alongside the
      /// type's native allocation flag; the sampling rate and native allocation fields come
      /// straight from the type.
      /// </summary>
      private TimelineInfo BuildTimelineInfo(NativeTimelineProfilingType profilingType, bool enableDebugOutput, bool enableTpl, bool enableDotNetRuntimeAndRundown)
      {
        return new TimelineInfo
        {
          Providers = TimelineProviders.GetProvidersForWindows(profilingType.CollectNativeAllocations.Value,
            enableDebugOutput, enableTpl, enableDotNetRuntimeAndRundown),
          SamplesPerSec = profilingType.SamplingRate.Value,
          EnableSampleNativeAllocations = profilingType.IsSampleAllocationsIn.Value,
          SampleNativeAllocationsInKb = profilingType.SampleAllocationsIn.Value,
          CollectUnreleasedNativeAllocations = profilingType.CollectUnreleasedAllocations.Value,
          StartImmediately = myProfilingOptions.CollectFromStart.Value
        };
      }

      /// <summary>
      /// Fixed flags for native-only targets: debug output and TPL off, runtime and rundown on;
      /// UnrealWinTimelineProfilingType gets (false, false, true) this way.
      /// </summary>
      private TimelineInfo BuildNativeTimelineInfo(NativeTimelineProfilingType profilingType)
      {
        return BuildTimelineInfo(profilingType, false, false, true);
      }

      /// <summary>
      /// NetWinTimelineProfilingType is passed where a NativeTimelineProfilingType is expected, so
      /// it shares the native sampling fields but takes debug output and TPL collection from the
      /// user's choices.
      /// </summary>
      public override IInfo Visit(NetWinTimelineProfilingType profilingType)
      {
        return BuildTimelineInfo(profilingType, profilingType.CollectDebugOutput.Value,
          profilingType.CollectTPLEvents.Value, true);
      }

      public override IInfo Visit(UnrealWinTimelineProfilingType profilingType)
      {
        return BuildNativeTimelineInfo(profilingType);
      }

      /// <summary>
      /// Sets only the providers, chosen by the TPL flag, and StartImmediately; sampling and native
      /// allocation fields keep TimelineInfo's defaults.
      /// </summary>
      public override IInfo Visit(NetUnixTimelineProfilingType profilingType)
      {
        return new TimelineInfo
        {
          Providers = TimelineProviders.GetProvidersForUnix(profilingType.CollectTPLEvents.Value),
          StartImmediately = myProfilingOptions.CollectFromStart.Value
        };
      }

      /// <summary>
      /// Built inline rather than through BuildTimelineInfo because it also sets ProfileNative and
      /// uses the reverse provider flags: debug output and TPL on, runtime and rundown off.
      /// </summary>
      public override IInfo Visit(MonoWinTimelineProfilingType profilingType)
      {
        return new TimelineInfo
        {
          StartImmediately = myProfilingOptions.CollectFromStart.Value,
          ProfileNative = true,
          SamplesPerSec = profilingType.SamplingRate.Value,
          Providers = TimelineProviders.GetProvidersForWindows(profilingType.CollectNativeAllocations.Value, true, true, false),
          EnableSampleNativeAllocations = profilingType.IsSampleAllocationsIn.Value,
          SampleNativeAllocationsInKb = profilingType.SampleAllocationsIn.Value,
          CollectUnreleasedNativeAllocations = profilingType.CollectUnreleasedAllocations.Value
        };
      }

      /// <summary>
      /// The cast makes overload resolution pick the MonoWinTimelineProfilingType overload at
      /// compile time, so Unity targets get exactly the Mono settings and this method does not call
      /// itself.
      /// </summary>
      public override IInfo Visit(UnityWinTimelineProfilingType profilingType)
      {
        return Visit((MonoWinTimelineProfilingType)profilingType);
      }

      /// <summary>
      /// Only StartImmediately is set; providers and sampling settings are left at their defaults.
      /// </summary>
      public override IInfo Visit(MonoUnixTimelineProfilingType profilingType)
      {
        return new TimelineInfo
        {
          StartImmediately = myProfilingOptions.CollectFromStart.Value
        };
      }
    }
  }
}
