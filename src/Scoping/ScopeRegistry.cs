using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using JetBrains.Common.ArmatureExtension;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.Services;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.Scoping
{
  /// <summary>
  /// Extension methods that populate an Armature builder with the profiler home screen's
  /// entry-point modes and option view models.
  /// </summary>
  public static class ScopeRegistry
  {
    /// <summary>
    /// Each descriptor is registered twice: once as its own singleton and once as an
    /// IEntryPointDescriptor mapped to that singleton, so both lookups share one instance.
    /// </summary>
    public static void RegisterEntryPointDescriptors(this Builder builder)
    {
      builder.Treat<ChangeModeDescriptor>().AsIs().AsSingleton();
      builder.Treat<IEntryPointDescriptor>().As<ChangeModeDescriptor>();

      builder.Treat<GeneralModeDescriptor>().AsIs().AsSingleton();
      builder.Treat<IEntryPointDescriptor>().As<GeneralModeDescriptor>();

      builder.Treat<UnityModeDescriptor>().AsIs().AsSingleton();
      builder.Treat<IEntryPointDescriptor>().As<UnityModeDescriptor>();

      // The Unreal mode is registered only when running on Windows; on other platforms it never
      // appears among the IEntryPointDescriptor registrations.
      if (PlatformUtil.RuntimePlatform == JetPlatform.Windows)
      {
        builder.Treat<UnrealModeDescriptor>().AsIs().AsSingleton();
        builder.Treat<IEntryPointDescriptor>().As<UnrealModeDescriptor>();
      }
    }

    public static void RegisterHomeEntities(this Builder builder, Lifetime lifetime)
    {
      builder.Treat<ExtraSessionStartStatistics>().AsIs().AsSingleton(lifetime);
      // ISupportedProfilingTypes resolves to a null instance, so consumers must accept null here.
      builder.Treat<ISupportedProfilingTypes>().AsInstance(null);
      builder.Treat<DotTraceProfilingOptionsModel>().AsIs().AsSingleton(lifetime);
      builder.Treat<ProfilingTypeSelectionVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<DotTraceProfileAdvancedOptionsBlockVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<IProfileOptionsVm>().AsCreated<DotTraceProfileAllOptionsVm>().AsSingleton(lifetime);
      builder.Treat<IRemoteConnectionVm>().AsCreated<DotTraceRemoteConnectionVm>().AsSingleton(lifetime);
      builder.Treat<ICoreHostOptionsVm>().AsCreated<CoreHostOptionsVm>().AsSingleton(lifetime);
      // TreatOverride replaces any earlier IStartProfilingHeaderVm registration with the dotTrace
      // header.
      builder.TreatOverride<IStartProfilingHeaderVm>().AsCreated<DotTraceStartProfilingHeader>().AsSingleton(lifetime);

      // Builds ExtraSessionStartStatistics at once rather than on first request, so it exists for
      // the whole lifetime after registration.
      builder.Build<ExtraSessionStartStatistics>();
    }
  }
}
