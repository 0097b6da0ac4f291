/*
 * Builds, for each platform, tables that decide which profiling types (a timeline type plus
 * sampling, tracing and line-by-line) a profile target offers, and which meter kinds each profile
 * type records. The Windows, Unix and macOS classes fill the protected properties of the abstract
 * base in their constructors, and macOS extends the table the Unix constructor builds. The base
 * class then answers queries: GetProfilingTypes picks a list by attach runtime or by the target's
 * exact type, and GetMeterKinds looks up by ProfileType. The properties stay null until a subclass
 * constructor assigns them, so the base methods rely on construction having finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util.Special;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;

namespace JetBrains.dotTrace.Home.Presentation.Models
{
  // ReSharper disable once ClassNeverInstantiated.Global
  // ReSharper disable once InconsistentNaming
  [SettingsKey(typeof(Missing), typeof(Strings), "DotTraceHomeSettingsKeyDescription")]
  public class DotTraceHomeSettings
  {
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    /// <summary>
    /// Selected entry point
    /// </summary>
    [SettingsEntry(EntryPointMode.NotSelected, typeof(Strings), "SelectedEntryPointDescription")]
    public EntryPointMode EntryPoint { get; set; }
  }

  /// <summary>
  /// Enumerates profiling types (sampling and tracing) available depending on the target executable. <br />
  /// </summary>
  public class DotTraceWindowsProfilingConfiguration : DotTraceProfilingConfigurationBase
  {
    /// <summary>
    /// Windows meters: sampling records only CPU time, tracing also records call counts and
    /// allocations, and line-by-line adds CpuTrackLoss. The dictionary is static, so every Windows
    /// configuration shares this one instance.
    /// </summary>
    private static readonly Dictionary<ProfileType, IEnumerable<MeterKind>> ourMeterKinds = new Dictionary<ProfileType, IEnumerable<MeterKind>>
                                                                                       {
                                                                                         { ProfileType.Sampling, new[] { MeterKind.CpuTime } },
                                                                                         {
                                                                                           ProfileType.Tracing,
                                                                                           new[] { MeterKind.CpuTime, MeterKind.ExecutionCount, MeterKind.AllocatedBytes, MeterKind.AllocationCount }
                                                                                         },
                                                                                         { ProfileType.LineByLine, new[] { MeterKind.CpuTrackLoss, MeterKind.CpuTime } },
                                                                                       };

    /// <exception cref="ArgumentNullException"><paramref name="productSettings"/> is <c>null</c>.</exception>
    public DotTraceWindowsProfilingConfiguration(Lifetime lifetime, [NotNull] DotTraceProfilerProductSettings productSettings)
    {
      // The check runs before anything is built, so a null argument leaves no half-filled tables
      // behind.
      if (productSettings == null)
        throw new ArgumentNullException("productSettings");
      // One timeline object is placed in NetTypes, NativeTypes, AttachTypes and AttachNativeTypes,
      // so each of those lists returns the same instance.
      var netWinTimelineProfilingType = new NetWinTimelineProfilingType(lifetime, productSettings);
      // This reason is used only for the Tracing placeholders; sampling placeholders use the
      // native attach sampling reason instead.
      string disableReasonSamplingTracing = Strings.ConfigurationTree_DisableReason_Attach_Tracing;
      string disableReasonAttachLineByLine = Strings.ConfigurationTree_DisableReason_Attach_LineByLine;
      string disableReasonMono = Strings.ConfigurationTree_DisableReason_Mono;
      string disableReasonNativeAttachSampling = Strings.ConfigurationTree_DisableReason_Native_Attach_Sampling;
      // Each list keeps the order timeline, sampling, tracing, line-by-line. An unavailable type
      // keeps its slot as a DisabledProfilingType that carries its ProfileType and a reason
      // string.
      NetTypes = new IProfilingType[]
                 {
                   netWinTimelineProfilingType,
                   NetWinSamplingProfilingType.Instance,
                   new NetWinTracingProfilingType(),
                   new NetWinLineByLineProfilingType()
                 };
      // For native targets only the timeline type is enabled.
      NativeTypes = new IProfilingType[]
                    {
                      netWinTimelineProfilingType,
                      new DisabledProfilingType(ProfileType.Sampling, disableReasonNativeAttachSampling),
                      new DisabledProfilingType(ProfileType.Tracing, disableReasonSamplingTracing),
                      new DisabledProfilingType(ProfileType.LineByLine, disableReasonAttachLineByLine)
                    };
      // This Unreal list is local and reachable only through the UnrealProfilingTemplate entry
      // below, with its own timeline type instead of the shared one.
      var unrealProfilingTypes = new IProfilingType[]
                                 {
                                   new UnrealWinTimelineProfilingType(lifetime, productSettings),
                                   new DisabledProfilingType(ProfileType.Sampling, disableReasonNativeAttachSampling),
                                   new DisabledProfilingType(ProfileType.Tracing, disableReasonSamplingTracing),
                                   new DisabledProfilingType(ProfileType.LineByLine, disableReasonAttachLineByLine)
                                 };
      // When attaching to a .NET process, timeline and sampling stay enabled, while tracing and
      // line-by-line are disabled.
      AttachTypes = new IProfilingType[]
                    {
                      netWinTimelineProfilingType,
                      NetWinSamplingProfilingType.Instance,
                      new DisabledProfilingType(ProfileType.Tracing, disableReasonSamplingTracing),
                      new DisabledProfilingType(ProfileType.LineByLine, disableReasonAttachLineByLine)
                    };
      AttachNativeTypes = new IProfilingType[]
                          {
                            netWinTimelineProfilingType,
                            new DisabledProfilingType(ProfileType.Sampling, disableReasonNativeAttachSampling),
                            new DisabledProfilingType(ProfileType.Tracing, disableReasonSamplingTracing),
                            new DisabledProfilingType(ProfileType.LineByLine, disableReasonAttachLineByLine)
                          };
      // Mono gets its own timeline type, and the other three slots are disabled with the Mono
      // reason.
      MonoTypes = new IProfilingType[]
                  {
                    new MonoWinTimelineProfilingType(lifetime, productSettings),
                    new DisabledProfilingType(ProfileType.Sampling, disableReasonMono),
                    new DisabledProfilingType(ProfileType.Tracing, disableReasonMono),
                    new DisabledProfilingType(ProfileType.LineByLine, disableReasonMono)
                  };
      // Unity uses the same Mono reason for its disabled slots but has its own Unity timeline
      // type.
      var unityProfilingTypes = new IProfilingType[]
                                {
                                  new UnityWinTimelineProfilingType(lifetime, productSettings),
                                  new DisabledProfilingType(ProfileType.Sampling, disableReasonMono),
                                  new DisabledProfilingType(ProfileType.Tracing, disableReasonMono),
                                  new DisabledProfilingType(ProfileType.LineByLine, disableReasonMono)
                                };
      // Keys are concrete template types, and GetProfilingTypes matches them against
      // profileTarget.GetType() exactly, so a subclass of a listed template finds no entry. Most
      // templates share the same NetTypes array.
      ProfilingTypes = new Dictionary<Type, IEnumerable<IProfilingType>>
                       {
                         { typeof(StandaloneProfilingTemplate), NetTypes },
                         { typeof(CoreClrProfilingTemplate), NetTypes },
                         { typeof(IisProfilingTemplate), NetTypes },
                         { typeof(IisExpressProfilingTemplate), NetTypes },
                         { typeof(WindowsServiceProfilingTemplate), NetTypes },
                         { typeof(WcfHostProfilingTemplate), NetTypes },
                         { typeof(WinRtProfilingTemplate), NetTypes },
                         { typeof(NetProcessProfilingTemplate), NetTypes },
                         { typeof(MonoProfilingTemplate), MonoTypes },
                         { typeof(UnityProfilingTemplate), unityProfilingTypes },
                         { typeof(UnrealProfilingTemplate), unrealProfilingTypes },
                         { typeof(MauiWindowsProfilingTemplate) , NetTypes }
                       };
      // Assigns the static table by reference rather than a copy.
      MeterKinds = ourMeterKinds;
    }
  }

  /// <summary>
  /// The Unix constructor runs first and builds the base table, then this constructor adds the MAUI
  /// entry to it.
  /// </summary>
  public class DotTraceMacosProfilingConfiguration : DotTraceUnixProfilingConfiguration
  {
    public DotTraceMacosProfilingConfiguration()
    {
      var disableReasonMaui = Strings.ConfigurationTree_DisableReason_Maui;
      // For MAUI on macOS the timeline slot uses the InstanceDisabledTpl variant, and the
      // remaining three slots are disabled with the MAUI reason.
      var mauiTypes = new IProfilingType[]
                      {
                        NetUnixTimelineProfilingType.InstanceDisabledTpl,
                        new DisabledProfilingType(ProfileType.Sampling, disableReasonMaui),
                        new DisabledProfilingType(ProfileType.Tracing, disableReasonMaui),
                        new DisabledProfilingType(ProfileType.LineByLine, disableReasonMaui)
                      };
      // Dictionary.Add throws if the key already exists. The Unix table holds only four keys, none
      // of them MAUI, so after this line it has five.
      ProfilingTypes.Add(typeof(MauiMacosProfilingTemplate), mauiTypes);

    }
  }

  public class DotTraceUnixProfilingConfiguration : DotTraceProfilingConfigurationBase
  {
    /// <summary>
    /// Unlike Windows, tracing on Unix records only CPU time.
    /// </summary>
    private static readonly Dictionary<ProfileType, IEnumerable<MeterKind>> ourMeterKinds = new Dictionary<ProfileType, IEnumerable<MeterKind>>
                                                                                       {
                                                                                         { ProfileType.Sampling, new[] { MeterKind.CpuTime } },
                                                                                         { ProfileType.Tracing, new[] { MeterKind.CpuTime } },
                                                                                         { ProfileType.LineByLine, new[] { MeterKind.CpuTrackLoss, MeterKind.CpuTime } },
                                                                                       };
    public DotTraceUnixProfilingConfiguration()
    {
      string disableReasonSamplingTracing = Strings.ConfigurationTree_DisableReason_Attach_Tracing;
      string disableReasonAttachLineByLine = Strings.ConfigurationTree_DisableReason_Attach_LineByLine;
      string disableReasonLineByLineMono = Strings.ConfigurationTree_DisableReason_Mono;
      string disableReasonMonoVM = Strings.ConfigurationTree_DisableReason_MonoVm;
      // Timeline and sampling use shared Instance singletons, so the same objects appear in
      // several lists below.
      NetTypes = new IProfilingType[]
                 {
                   NetUnixTimelineProfilingType.Instance,
                   NetUnixSamplingProfilingType.Instance,
                   new NetUnixTracingProfilingType(),
                   new NetUnixLineByLineProfilingType()
                 };
      AttachTypes = new IProfilingType[]
                    {
                      NetUnixTimelineProfilingType.Instance,
                      NetUnixSamplingProfilingType.Instance,
                      new DisabledProfilingType(ProfileType.Tracing, disableReasonSamplingTracing),
                      new DisabledProfilingType(ProfileType.LineByLine, disableReasonAttachLineByLine)
                    };
      // When attaching to a MonoVM process only the timeline is enabled, and the other slots carry
      // the MonoVM reason.
      AttachMonoVmTypes = new IProfilingType[]
                          {
                            NetUnixTimelineProfilingType.Instance,
                            new DisabledProfilingType(ProfileType.Sampling, disableReasonMonoVM),
                            new DisabledProfilingType(ProfileType.Tracing, disableReasonMonoVM),
                            new DisabledProfilingType(ProfileType.LineByLine, disableReasonMonoVM)
                          };
      // The Mono template gets a dedicated Mono timeline type, and its three other slots use the
      // Mono reason.
      MonoTypes = new IProfilingType[]
                  {
                    new MonoUnixTimelineProfilingType(),
                    new DisabledProfilingType(ProfileType.Sampling, disableReasonLineByLineMono),
                    new DisabledProfilingType(ProfileType.Tracing, disableReasonLineByLineMono),
                    new DisabledProfilingType(ProfileType.LineByLine, disableReasonLineByLineMono)
                  };
      MonoVmTypes = new IProfilingType[]
                    {
                      NetUnixTimelineProfilingType.Instance,
                      new DisabledProfilingType(ProfileType.Sampling, disableReasonMonoVM),
                      new DisabledProfilingType(ProfileType.Tracing, disableReasonMonoVM),
                      new DisabledProfilingType(ProfileType.LineByLine, disableReasonMonoVM)
                    };
      // Unlike Windows, Unity maps to the same MonoTypes array as the Mono template.
      ProfilingTypes = new Dictionary<Type, IEnumerable<IProfilingType>>
                       {
                         { typeof(StandaloneProfilingTemplate), NetTypes },
                         { typeof(CoreClrProfilingTemplate), NetTypes },
                         { typeof(MonoProfilingTemplate), MonoTypes },
                         { typeof(UnityProfilingTemplate), MonoTypes }
                       };
      MeterKinds = ourMeterKinds;
    }
  }

  /// <summary>
  /// Enumerates profiling types (sampling and tracing) available depending on the target executable. <br />
  /// </summary>
  public abstract class DotTraceProfilingConfigurationBase : IDotTraceProfilingConfiguration
  {
    /// <summary>
    /// Reflects whatever the subclass put in ProfilingTypes, including the MAUI key added on macOS.
    /// </summary>
    public IEnumerable<Type> AllProfilingTemplatesTypes => ProfilingTypes.Keys;
    /// <summary>
    /// Assigned only in subclass constructors; a null here makes lookups fail.
    /// </summary>
    [NotNull] protected Dictionary<Type, IEnumerable<IProfilingType>> ProfilingTypes { get; set; }
    [NotNull] protected Dictionary<ProfileType, IEnumerable<MeterKind>> MeterKinds { get; set; }
    [NotNull] protected IProfilingType[] NetTypes { get; set; }
    [NotNull] protected IProfilingType[] NativeTypes { get; set; }
    [NotNull] protected IProfilingType[] AttachTypes { get; set; }
    [NotNull] protected IProfilingType[] AttachNativeTypes { get; set; }
    [NotNull] protected IProfilingType[] AttachMonoVmTypes { get; set; }
    [NotNull] protected IProfilingType[] MonoTypes { get; set; }
    [NotNull] protected IProfilingType[] MonoVmTypes { get; set; }

    /// <summary>
    /// Attach targets are checked before the template lookup because their list depends on the
    /// runtime of the running process, not on the target's type.
    /// </summary>
    public IEnumerable<IProfilingType> GetProfilingTypes(IProfileTarget profileTarget)
    {
      // With no target, the .NET list is returned as the default.
      if (profileTarget == null)
        return NetTypes;
      var attachTarget = profileTarget as IAttachProfileTarget;
      if (attachTarget != null)
      {
        // For example, a process whose runtime type is MonoVM gets AttachMonoVmTypes, while any
        // runtime other than Native or MonoVM falls to AttachTypes.
        RuntimeType runtimeType = attachTarget.ProcessInfo.Runtime.Type;
        switch (runtimeType)
        {
          case RuntimeType.Native:
            return AttachNativeTypes;
          case RuntimeType.MonoVM:
            return AttachMonoVmTypes;
          default:
            return AttachTypes;
        }
      }
      // The exact runtime type is used, not assignability, to match the dictionary keys.
      Type profileTargetType = profileTarget.GetType();
      // Dictionary keys are unique, so the filter yields at most one list. The message arguments
      // give the target's full type name and the quoted list of supported template types.
      return ProfilingTypes
        .Where(pair => pair.Key == profileTargetType)
        .Select(pair => pair.Value)
        .SingleOrFirstErr(
          "Profile target of type '{0}' is not supported. Supported types {1}",
          profileTargetType.FullName, ProfilingTypes.Keys.QuoteListIfNeeded());
    }

    /// <summary>
    /// Returns meter kinds for the profiling type.
    /// </summary>
    public IEnumerable<MeterKind> GetMeterKinds([NotNull] IProfilingType profilingType)
    {
      if (profilingType == null) throw new ArgumentNullException("profilingType");
      // Only the ProfileType of the profiling type matters, so an enabled type and its
      // DisabledProfilingType counterpart get the same meters.
      ProfileType profileType = profilingType.Type;
      IEnumerable<MeterKind> meterKinds;
      // Any ProfileType other than Sampling, Tracing or LineByLine throws NotSupportedException.
      // For example, LineByLine on Unix returns CpuTrackLoss and CpuTime.
      if (!MeterKinds.TryGetValue(profileType, out meterKinds))
        throw new NotSupportedException("Profiling type '" + profileType + "' is not supported.");
      // Returns the shared array held in the static table, not a copy.
      return meterKinds;
    }
  }
}
