// Stand-in for the profiler home host's start-up (the host cannot be had here): its scopes, and the registration
// of its own services, the stand-ins of stubs/, in the builder before it calls the module's registrations.
using System;
using System.Linq;
using BeatyBit.Armature.Core;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.UI.PersistentSidebar.Header.Manager;
using JetBrains.DotTrace.Common.DalInterface.Cache;
using JetBrains.DotTrace.DalInterface.Common;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Communication;
using JetBrains.Application.JetBrainsShared;
using JetBrains.Application.License2;
using JetBrains.Application.Settings;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.StdApplicationUI.About;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Help;
using JetBrains.Application.UI.Help.Feedback;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.Shell;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.Common.Util.Shell.Viewers;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.DotTrace.Sessions;
using JetBrains.DotTrace.Sessions.ShellComponents.InrenalLauncher;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.InternalLauncher;
using JetBrains.Profiler.Zones;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Profiler.Home.Presentation.Assembler
{
  /// <summary>
  /// The host's profile scope: its menu item is the content item that the module registers with the profile id.
  /// </summary>
  public class ProfileItemScope : IProfileItemScope
  {
    private readonly IAllRegisteredInstances<IContentMenuItem> myItems;

    public ProfileItemScope(IAllRegisteredInstances<IContentMenuItem> items)
    {
      myItems = items;
    }

    public IMenuItem CreateMenuItem() => myItems.First(item => item.Id == HomeMenuItemConstants.ProfileId);
  }

  /// <summary>
  /// The host's snapshots scope: the content items that the module registers with the snapshots and settings ids.
  /// </summary>
  public class SnapshotsItemScope : ISnapshotsItemScope
  {
    private readonly IAllRegisteredInstances<IContentMenuItem> myItems;

    public SnapshotsItemScope(IAllRegisteredInstances<IContentMenuItem> items)
    {
      myItems = items;
    }

    public IMenuItem CreateSnapshotsMenuItem() => myItems.First(item => item.Id == HomeMenuItemConstants.SnapshotsId);

    public IMenuItem CreateSettingsMenuItem() => myItems.First(item => item.Id == HomeMenuItemConstants.SettingsId);
  }

  public static class HomeHost
  {
    /// <summary>
    /// The zones a full console host has active.
    /// </summary>
    public static readonly Type[] AllZones =
    {
      typeof(IDotTraceZone), typeof(IProfilerZone), typeof(IDotTraceStatisticsZone), typeof(IInternalLauncherZone),
      typeof(IViewerOpenerZone), typeof(IUIInteractiveEnvZone), typeof(IInternalVisibilityZone)
    };

    /// <summary>
    /// Registers the host's services, with settings, snapshots and logs under the data folder.
    /// </summary>
    public static void RegisterHost(this Builder builder, Lifetime lifetime, FileSystemPath dataFolder, params System.Reflection.Assembly[] actionAssemblies)
    {
      dataFolder.CreateDirectory();
      builder.Treat<ISettingsStore>().AsInstance(new SettingsStore(dataFolder));
      builder.Treat<HostInfo>().AsInstance(new HostInfo(dataFolder.FullPath));
      builder.Treat<ISettingsFactory>().AsCreated<SettingsFactory>().AsSingleton(lifetime);
      builder.Treat<DotTraceProfilerProductSettings>().AsIs().AsSingleton(lifetime);
      builder.Treat<ProfilerProductSettings>().As<DotTraceProfilerProductSettings>();
      builder.Treat<IThreading>().AsCreated<MainThreadThreading>().AsSingleton(lifetime);
      builder.Treat<ILogger>().AsInstance(Logger.GetLogger("Home"));

      // Targets, options and starting.
      builder.Treat<ITargetSelectorModel>().AsCreated<TargetSelectorModel>().AsSingleton(lifetime);
      builder.Treat<ProfileTargetSelector>().AsIs().AsSingleton(lifetime);
      builder.Treat<IStartProfilingSignal>().AsCreated<StartProfilingSignal>().AsSingleton(lifetime);
      builder.Treat<IHost>().AsCreated<LocalHost>().AsSingleton(lifetime);
      builder.Treat<HostProvider>().AsIs().AsSingleton(lifetime);
      builder.Treat<IHostProvider>().As<HostProvider>();
      builder.Treat<ICoreHostOptionsProvider>().AsCreated<CoreHostOptionsProvider>().AsSingleton(lifetime);
      builder.Treat<IProfileTargetElevationManager>().AsCreated<ProfileTargetElevationManager>().AsSingleton(lifetime);
      builder.Treat<IStartProfilingVm>().AsCreated<StartProfilingVm>().AsSingleton(lifetime);
      builder.Treat<ProfilingTemplatesListVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<RunningProcessesListVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<ProfilingOptionsValidationVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<ProfilingVm>().AsIs().AsSingleton(lifetime);

      // The menu: each item gets its own activator and initializer.
      builder.Treat<MenuItemActivator>().AsIs();
      builder.Treat<IMenuItemInitializer>().AsCreated<MenuItemInitializer>();
      builder.Treat<IProfileItemScope>().AsCreated<ProfileItemScope>().AsSingleton(lifetime);
      builder.Treat<ISnapshotsItemScope>().AsCreated<SnapshotsItemScope>().AsSingleton(lifetime);
      builder.Treat<MenuModel>().AsIs().AsSingleton(lifetime);
      builder.Treat<IMenuVm>().AsCreated<MenuVm>().AsSingleton(lifetime);

      // Dialogs, help and the rest of the platform.
      builder.Treat<IDialogService>().AsCreated<ConsoleDialogService>().AsSingleton(lifetime);
      builder.Treat<ConsoleFileDialogs>().AsIs().AsSingleton(lifetime);
      builder.Treat<IAsyncCommonFileDialogs>().As<ConsoleFileDialogs>();
      builder.Treat<ICommonLocateFile>().As<ConsoleFileDialogs>();
      builder.Treat<OpensUri>().AsIs().AsSingleton(lifetime);
      builder.Treat<ShowOnlineHelpHandler>().AsIs().AsSingleton(lifetime);
      builder.Treat<IActionManager>().AsInstance(new ActionManager(actionAssemblies));
      builder.Treat<ProductConfigurations>().AsIs().AsSingleton(lifetime);
      builder.Treat<IWindowBranding>().AsCreated<WindowBranding>().AsSingleton(lifetime);
      builder.Treat<AboutBox>().AsIs().AsSingleton(lifetime);
      builder.Treat<ILicense2CheckComponent>().AsCreated<License2CheckComponent>().AsSingleton(lifetime);
      builder.Treat<FeedbackPartsContainer>().AsIs().AsSingleton(lifetime);
      // A console host has no main window, feedback host or address mapping.
      builder.Treat<IMainWindow>().AsInstance(null);
      builder.Treat<IFeedbackCenterHostFactory>().AsInstance(null);
      builder.Treat<IJetBrainsResourceMappingProvider>().AsInstance(null);
      builder.Treat<KeyboardNavigationSettingsVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<RegionAndCultureSettingsVm>().AsIs().AsSingleton(lifetime);
      builder.Treat<FeatureUsageLogger>().AsInstance(new FeatureUsageLogger(dataFolder.Combine("usage.log").FullPath));
      builder.Treat<EventLogConfiguration>().AsIs().AsSingleton(lifetime);

      // Snapshots, sessions and the viewer.
      builder.Treat<DotTraceSnapshotsSettingsProvider>().AsIs().AsSingleton(lifetime);
      builder.Treat<IDotTraceSnapshotsSettingsProvider>().As<DotTraceSnapshotsSettingsProvider>();
      builder.Treat<ISnapshotsSettingsProvider>().As<DotTraceSnapshotsSettingsProvider>();
      builder.Treat<ISnapshotsSettingsProviderOld>().As<DotTraceSnapshotsSettingsProvider>();
      builder.Treat<RecentSnapshotsStorage>().AsIs().AsSingleton(lifetime);
      builder.Treat<IRecentSnapshotsStorage>().As<RecentSnapshotsStorage>();
      builder.Treat<IRecentSnapshotsCollection>().As<RecentSnapshotsStorage>();
      builder.Treat<SessionsCollection>().AsIs().AsSingleton(lifetime);
      builder.Treat<ISessionsCollection>().As<SessionsCollection>();
      builder.Treat<DotTraceSessionLauncher>().AsIs().AsSingleton(lifetime);
      builder.Treat<OpenSnapshotUtil>().AsIs().AsSingleton(lifetime);
      builder.Treat<IRecentSnapshotsUtils>().AsCreated<RecentSnapshotsUtils>().AsSingleton(lifetime);
      builder.Treat<ICacheStorageDir>().AsCreated<CacheStorageDir>().AsSingleton(lifetime);
      builder.Treat<IAsyncAppIconExtractor>().AsCreated<AsyncAppIconExtractor>().AsSingleton(lifetime);
      builder.Treat<IHostXmlResurrector>().AsCreated<HostXmlResurrector>().AsSingleton(lifetime);
    }
  }
}
