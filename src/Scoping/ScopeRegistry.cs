/*
 * Extension methods on the Armature Builder that register the dotTrace home presentation's
 * services, view models and menu items, mostly as singletons tied to the caller's lifetime. The
 * host calls them in a set order: RegisterEntryPoints before RegisterHomeEntities, which resolves
 * ExtraSessionStartStatistics at once, and RegisterModuleServices after it, which overrides the
 * null ISupportedProfilingTypes bound by RegisterHomeEntities. The runtime platform decides
 * whether the Unreal descriptor is registered and which profiling configuration and tutorial
 * manager are used. AreZonesActive reads zone markers by reflection to choose between real and
 * dummy usage-statistics services. Several interfaces get more than one implementation, or are
 * redirected onto one concrete singleton so that two contracts share an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.ArmatureExtension;
using JetBrains.dotTrace.Home.Presentation.ContentMenu;
using JetBrains.dotTrace.Home.Presentation.FUS;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.Services;
using JetBrains.dotTrace.Home.Presentation.Validation;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;
using JetBrains.HabitatDetector;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Interface.Models;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Profiler.Launcher;
using JetBrains.DotTrace.Sessions.ShellComponents.FUS;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.Scoping
{
  public static class ScopeRegistry
  {
    /// <summary>
    /// Each descriptor is first made a singleton of its own type, and then IEntryPointDescriptor is
    /// redirected to it. Each pair therefore adds one more implementation of the interface,
    /// resolved through the concrete type's singleton rule.
    /// </summary>
    public static void RegisterEntryPointDescriptors(this Builder builder)
    {
      builder.Treat<ChangeModeDescriptor>().AsIs().AsSingleton();
      builder.Treat<IEntryPointDescriptor>().As<ChangeModeDescriptor>();

      builder.Treat<GeneralModeDescriptor>().AsIs().AsSingleton();
      builder.Treat<IEntryPointDescriptor>().As<GeneralModeDescriptor>();

      builder.Treat<UnityModeDescriptor>().AsIs().AsSingleton();
      builder.Treat<IEntryPointDescriptor>().As<UnityModeDescriptor>();

      // Unreal mode is offered only on Windows. On every other platform IEntryPointDescriptor has
      // three implementations instead of four.
      if (PlatformUtil.RuntimePlatform == JetPlatform.Windows)
      {
        builder.Treat<UnrealModeDescriptor>().AsIs().AsSingleton();
        builder.Treat<IEntryPointDescriptor>().As<UnrealModeDescriptor>();
      }
    }

    public static void RegisterHomeEntities(this Builder builder, Lifetime lifetime)
    {
      builder.Treat<ExtraSessionStartStatistics>().AsIs().AsSingleton(lifetime);
      // ISupportedProfilingTypes is bound to a null instance here. RegisterModuleServices replaces
      // this binding through TreatOverride once the entry modes are registered, so anything
      // resolving it between the two calls gets null.
      builder.Treat<ISupportedProfilingTypes>().AsInstance(null);
      builder.Treat<DotTraceProfilingOptionsModel>().AsIs().AsSingleton(lifetime);
      builder.Treat<ProfilingTypeSelectionVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<DotTraceProfileAdvancedOptionsBlockVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<IProfileOptionsVm>().AsCreated<DotTraceProfileAllOptionsVm>().AsSingleton(lifetime);
      builder.Treat<IRemoteConnectionVm>().AsCreated<DotTraceRemoteConnectionVm>().AsSingleton(lifetime);
      builder.Treat<ICoreHostOptionsVm>().AsCreated<CoreHostOptionsVm>().AsSingleton(lifetime);
      // TreatOverride replaces an earlier rule for this interface instead of adding another one,
      // so the dotTrace header is the one that gets resolved.
      builder.TreatOverride<IStartProfilingHeaderVm>().AsCreated<DotTraceStartProfilingHeader>().AsSingleton(lifetime);

      // Build resolves the singleton inside this call, so every type it depends on must already be
      // registered when this method runs.
      builder.Build<ExtraSessionStartStatistics>();
    }

    /// <summary>
    /// The entry-point model and what follows the selected mode. Registered before RegisterHomeEntities,
    /// which builds ExtraSessionStartStatistics at once and reads the mode from IEntryPointModeModel.
    /// </summary>
    public static void RegisterEntryPoints(this Builder builder, Lifetime lifetime)
    {
      builder.Treat<EntryPointModeOptions>().AsIs().AsSingleton(lifetime);
      builder.Treat<IEntryPointModeModel>().AsCreated<EntryPointModeModel>().AsSingleton(lifetime);
      builder.Treat<SelectedEntryPointModeDescriptor>().AsIs().AsSingleton(lifetime);
      builder.Treat<EntryPointStateFixer>().AsIs().AsSingleton(lifetime);
      builder.Treat<IProfilingTemplateFilterContainer>().AsCreated<EntryPointModeProfilingTemplateFilterContainer>().AsSingleton(lifetime);
      builder.Treat<IRunningProcessCommand>().AsCreated<EntryPointRunningProcessCommand>().AsSingleton(lifetime);
      builder.Treat<IRunningProcessesModeController>().AsCreated<RunningProcessesModeController>().AsSingleton(lifetime);

      // ViewModelFactory builds each descriptor's ViewModelType through the builder.
      builder.Treat<IViewModelFactory>().AsCreated<ViewModelFactory>().AsSingleton(lifetime);
      // Unlike its neighbours, this view model has no AsSingleton, so it is not cached for the
      // lifetime.
      builder.Treat<DotTraceChangeModeViewModel>().AsIs();
      builder.Treat<UnityProfilingVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<UnrealProfilingVm>().AsIs().AsSingleton(lifetime);

      // The mode switch item stands in the menu where the host's profiling item would be.
      builder.Treat<IContentMenuItem>().AsCreated<DotTraceModeSwitchMenuItem>().AsSingleton(lifetime);
      builder.Treat<IFooterBar>().AsCreated<DotTraceModeSwitchFooterViewModel>().AsSingleton(lifetime);
    }

    /// <summary>
    /// The usage collector and the session extra-info holder where their zones are active, their dummies
    /// otherwise (the real ones hide the dummies, IHideImplementation).
    /// </summary>
    public static void RegisterUsageStatistics(this Builder builder, Lifetime lifetime, ICollection<Type> activeZones)
    {
      // The dummy branch keeps IDotTraceHomeUsagesCollector registered even when the collector's
      // zones are not active.
      if (AreZonesActive(typeof(DotTraceHomeUsagesCollector), activeZones))
        builder.Treat<IDotTraceHomeUsagesCollector>().AsCreated<DotTraceHomeUsagesCollector>().AsSingleton(lifetime);
      else
        builder.Treat<IDotTraceHomeUsagesCollector>().AsCreated<DummyDotTraceHomeUsagesCollector>().AsSingleton(lifetime);

      if (AreZonesActive(typeof(DotTraceProfilingSessionExtraInfoDataHolder), activeZones))
      {
        // The concrete holder is the only singleton. Both
        // IDotTraceProfilingSessionExtraInfoDataHolder and ProfilingSessionExtraInfoProvider are
        // redirected to it, so they reach the same object. In the dummy branch
        // ProfilingSessionExtraInfoProvider gets no registration at all.
        builder.Treat<DotTraceProfilingSessionExtraInfoDataHolder>().AsIs().AsSingleton(lifetime);
        builder.Treat<IDotTraceProfilingSessionExtraInfoDataHolder>().As<DotTraceProfilingSessionExtraInfoDataHolder>();
        builder.Treat<ProfilingSessionExtraInfoProvider>().As<DotTraceProfilingSessionExtraInfoDataHolder>();
      }
      else
        builder.Treat<IDotTraceProfilingSessionExtraInfoDataHolder>().AsCreated<DummyDotTraceProfilingSessionExtraInfoDataHolder>().AsSingleton(lifetime);
    }

    /// <summary>
    /// A component is active when every zone its own markers and its namespace's marker require is active.
    /// </summary>
    private static bool AreZonesActive(Type component, ICollection<Type> activeZones)
    {
      // Attribute markers whose RequiredZones is null count as requiring nothing. The second part
      // scans every type in the component's assembly on each call, looking for a type named
      // ZoneMarker in the same namespace, and takes T from each IRequire<T> that type implements.
      // For example, a marker implementing IRequire<A> and IRequire<B> adds A and B to the
      // required zones.
      var required = component.GetCustomAttributes<ZoneMarkerAttribute>().SelectMany(marker => marker.RequiredZones ?? new Type[0])
        .Concat(component.Assembly.GetTypes()
          .Where(type => type.Name == "ZoneMarker" && type.Namespace == component.Namespace)
          .SelectMany(type => type.GetInterfaces())
          .Where(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IRequire<>))
          .Select(type => type.GetGenericArguments()[0]));
      // All over an empty sequence is true, so a component with no markers of either kind counts
      // as active. With required zones {A, B} and active zones {A}, the result is false, and the
      // caller registers the dummy instead.
      return required.All(activeZones.Contains);
    }

    /// <summary>
    /// The rest of the module: the platform's configuration and tutorials, the menu and its items, profiling,
    /// validation, snapshots and the templates converter. Registered after RegisterHomeEntities.
    /// </summary>
    public static void RegisterModuleServices(this Builder builder, Lifetime lifetime)
    {
      // Windows and macOS each get their own profiling configuration, and every other platform
      // falls to the Unix one. The macOS branch still uses UnixTutorialManager.
      switch (PlatformUtil.RuntimePlatform)
      {
        case JetPlatform.Windows:
          builder.Treat<IDotTraceProfilingConfiguration>().AsCreated<DotTraceWindowsProfilingConfiguration>().AsSingleton(lifetime);
          builder.Treat<ITutorialManager>().AsCreated<WindowsTutorialManager>().AsSingleton(lifetime);
          break;
        case JetPlatform.MacOsX:
          builder.Treat<IDotTraceProfilingConfiguration>().AsCreated<DotTraceMacosProfilingConfiguration>().AsSingleton(lifetime);
          builder.Treat<ITutorialManager>().AsCreated<UnixTutorialManager>().AsSingleton(lifetime);
          break;
        default:
          builder.Treat<IDotTraceProfilingConfiguration>().AsCreated<DotTraceUnixProfilingConfiguration>().AsSingleton(lifetime);
          builder.Treat<ITutorialManager>().AsCreated<UnixTutorialManager>().AsSingleton(lifetime);
          break;
      }

      // With entry modes registered, the profiling types follow the selected mode.
      builder.TreatOverride<ISupportedProfilingTypes>().AsCreated<SupportedProfilingTypes>().AsSingleton(lifetime);

      builder.Treat<DotTraceProfilingUiState>().AsIs().AsSingleton(lifetime);
      builder.Treat<IProfilingOptionsValidationController>().AsCreated<ProfilingOptionsValidationController>().AsSingleton(lifetime);
      builder.Treat<IProfileConfigurationProvider>().AsCreated<DotTraceProfileConfigurationProvider>().AsSingleton(lifetime);
      builder.Treat<IProfilingLauncher>().AsCreated<DotTraceProfilingLauncher>().AsSingleton(lifetime);
      builder.Treat<IProfilingSession>().AsCreated<DotTraceProfilingSession>().AsSingleton(lifetime);
      builder.Treat<ISupportedRuntimes>().AsCreated<DotTraceSupportedRuntimes>().AsSingleton(lifetime);

      // The snapshot list model is a single singleton reached both as its concrete type and,
      // through the next line, as ISnapshotListModel.
      builder.Treat<DotTraceSnapshotListModel>().AsIs().AsSingleton(lifetime);
      builder.Treat<ISnapshotListModel>().As<DotTraceSnapshotListModel>();
      builder.Treat<ISnapshotValidationFactory>().AsCreated<DotTraceSnapshotValidationFactory>().AsSingleton(lifetime);
      builder.Treat<ISnapshotsMenuItem>().AsCreated<DotTraceRecentSnapshotListVm>().AsSingleton(lifetime);
      // The recent snapshot list's singleton is also redirected onto IContentMenuItem. In this
      // file IContentMenuItem then has three implementations: the mode switch item from
      // RegisterEntryPoints, this list and the settings view model.
      builder.Treat<IContentMenuItem>().As<ISnapshotsMenuItem>();
      builder.Treat<IContentMenuItem>().AsCreated<DotTraceSettingsVm>().AsSingleton(lifetime);
      builder.Treat<DotTraceTemporarySnapshotListVm>().AsIs().AsSingleton(lifetime);

      builder.Treat<IMenuProvider>().AsCreated<DotTraceMenuProvider>().AsSingleton(lifetime);
      builder.Treat<DotTraceAboutVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<DotTraceTutorialsVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<OpenSnapshotVm>().AsIs().AsSingleton(lifetime);

      builder.Treat<DotTraceProfilingTemplatesConverter>().AsIs().AsSingleton(lifetime);
    }
  }
}
