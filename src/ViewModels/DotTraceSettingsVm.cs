/*
 * Builds the dotTrace home Settings page: the snapshot storage folder, recent-snapshot cleanup,
 * cache size and clearing, the cross-platform viewer option, and nested keyboard and region
 * panels. The constructor wires every value as a data pipe tied to `lifetime`, so subscriptions
 * end with it. The snapshot folder has two editors: a validated text field and a drop-down picker.
 * Both stay in sync with `settingsProvider.SnapshotsStoragePath`, which holds the persisted value.
 */
namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  using System;
  using System.Linq;
  using Annotations;
  using BeatyBit.Armature.Core;
  using Common.Util.DataPipes;
  using Common.Util.Shell.Viewers;
  using JetBrains.Application.Settings;
  using JetBrains.Application.UI.Controls.FileSystem;
  using JetBrains.Application.UI.PersistentSidebar.Header.Manager;
  using JetBrains.Common.SnapshotManagement;
  using JetBrains.Common.Util;
  using JetBrains.DataFlow;
  using JetBrains.DotTrace.Common.DalInterface.Cache;
  using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
  using JetBrains.DotTrace.Features.Util;
  using JetBrains.dotTrace.Home.Presentation.FUS;
  using JetBrains.dotTrace.Home.Presentation.Models;
  using JetBrains.dotTrace.Home.Presentation.Services;
  using JetBrains.HabitatDetector;
  using JetBrains.Profiler.Resources;
  using JetBrains.Profiler.Home.Presentation.Common;
  using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
  using JetBrains.Profiler.Home.Presentation.Services;
  using JetBrains.Profiler.Home.Presentation.Validation;
  using JetBrains.Profiler.Home.Presentation.ViewModels;
  using JetBrains.Util;

  [UsedImplicitly]
  public class DotTraceSettingsVm : ContentMenuItemBase, IViewModel
  {
    public DotTraceSettingsVm(Lifetimes.Lifetime lifetime, [NotNull] IDotTraceHomeUsagesCollector fus, [NotNull] IDotTraceSnapshotsSettingsProvider settingsProvider,
      [NotNull] MenuItemActivator activator, [NotNull] IMenuItemInitializer initializer, [NotNull] ISettingsStore settingsStore,
      [NotNull] ICacheStorageDir cacheStorageDir, [NotNull] KeyboardNavigationSettingsVm keyboardNavigationSettings,
      [NotNull] IAsyncCommonFileDialogs fileDialogs, [NotNull] RegionAndCultureSettingsVm regionAndCultureSettings)
      : base(activator, initializer)
    {
      if (settingsProvider == null) throw new ArgumentNullException(nameof(settingsProvider));
      if (settingsStore == null) throw new ArgumentNullException(nameof(settingsStore));
      if (cacheStorageDir == null) throw new ArgumentNullException(nameof(cacheStorageDir));
      KeyboardNavigationSettings = keyboardNavigationSettings ?? throw new ArgumentNullException(nameof(keyboardNavigationSettings));

      AccessKey = "fl";

      var snapshotsStoragePath = DataProviders.Create(settingsProvider.SnapshotsStoragePath.Value.FullPath);
      // Copies external changes of the persisted folder back into the text provider, so the text
      // box follows edits made elsewhere.
      settingsProvider.SnapshotsStoragePath.Change.Advise_HasNew(lifetime, d => { snapshotsStoragePath.Value = d.New.FullPath; });

      var validationController = new ValidationController(lifetime);
      validationController.ExistingParentDirectoryPathValidation(nameof(SnapshotsStoragePath), snapshotsStoragePath,
        invalidPathMessage: "The specified directory path is invalid",
        parentCheck: "The specified parent directory does not exist",
        createDirectoryMessage: "Snapshots folder is not specified");

      // The setter stores the typed text first, so validation sees it and an invalid entry stays
      // visible with its error. The setting is written only when `Validate()` passes.
      SnapshotsStoragePath = snapshotsStoragePath.PublishValidatable(nameof(SnapshotsStoragePath), validationController, pathString =>
      {
        snapshotsStoragePath.Value = pathString;
        if (validationController.Validate())
          settingsProvider.SnapshotsStoragePath.Value = FileSystemPath.Parse(pathString);
      });
      // Holds the picker's working value while the drop-down is open. It is filled on open and
      // committed on close.
      SnapshotsStorage = DataProviders.Create<FileSystemPath>().PublishWriteable();
      var isDropDownOpen = DataProviders.Create<bool>(false);
      IsDropDownOpen = isDropDownOpen.PublishWriteable(isOpen =>
      {
        // Setting the same state again does nothing, so repeated notifications cannot recommit the
        // folder.
        if (isDropDownOpen.Value == isOpen) return;
        if (isOpen)
        {
          // Opening loads the current persisted folder into the picker so it starts from the saved
          // value.
          SnapshotsStorage.Value = settingsProvider.SnapshotsStoragePath.Value;
        }
        else
        {
          // Closing commits the picked folder to settings and also updates the text provider. The
          // text box then shows the new path even before the settings change notification arrives.
          settingsProvider.SnapshotsStoragePath.Value = SnapshotsStorage.Value;
          snapshotsStoragePath.Value = SnapshotsStorage.Value.FullPath;
        }
        // Stored last, so the equality guard above compares against the state before this call.
        isDropDownOpen.Value = isOpen;
      }, true);

      CleanupSettings = new RecentSnapshotsCleanupSettingsVm(lifetime, settingsProvider);

      var cachePathProvider = DataProviders.Create(cacheStorageDir.Path);
      var dataLifetime = lifetime.CreateDataPipeLifetime();
      // The size is computed asynchronously from a path read once at construction. `dataLifetime`
      // bounds the pending computation.
      var providerSingle = cachePathProvider.TransformAsync(dataLifetime, CalculateSize);
      CacheSize = providerSingle.Publish();
      // The command is enabled only while the computed size is above zero. An empty or fully
      // cleared cache leaves it disabled.
      ClearCacheCommand = providerSingle.Transform(size => size > 0).ToCommand(() => cacheStorageDir.ClearCache());

      FileDialogs = fileDialogs;

      // A constant that is true only when running on Windows, so the toggle is shown only there.
      UseCrossPlatformViewerIsVisible = DataProviders.CreateConst(PlatformUtil.RuntimePlatform == JetPlatform.Windows).Publish();
      // Binds the application-wide `UseCrossPlatformViewer` option live for `lifetime` and exposes
      // it as a writeable value for the toggle.
      var useCrossPlatformViewerProvider = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide).GetValueProperty(lifetime, (DotTraceOptions s) => s.UseCrossPlatformViewer).ToDataController(lifetime);
      UseCrossPlatformViewer = useCrossPlatformViewerProvider.PublishWriteable();

      RegionAndCultureSettings = regionAndCultureSettings;

      SetupFus(lifetime, fus, settingsProvider);
    }

    public override Guid Id => HomeMenuItemConstants.SettingsId;

    public override string DisplayName => UITexts.HomeMenuItem_Settings;

    public KeyboardNavigationSettingsVm KeyboardNavigationSettings { get; }

    public IAsyncCommonFileDialogs FileDialogs { get; }
    public RegionAndCultureSettingsVm RegionAndCultureSettings { get; }
    public IWriteableDataNotifier<string> SnapshotsStoragePath { get; }
    public IWriteableDataNotifier<FileSystemPath> SnapshotsStorage { get; }
    public IWriteableDataNotifier<bool> IsDropDownOpen { get; }

    public RecentSnapshotsCleanupSettingsVm CleanupSettings { get; }

    public IWriteableDataNotifier<bool> UseCrossPlatformViewer { get; }
    public IDataNotifier<bool> UseCrossPlatformViewerIsVisible { get; }

    public IDataNotifier<long> CacheSize { get; set; }

    public ICommandContainer ClearCacheCommand { get; set; }

    private static long CalculateSize(FileSystemPath dir)
    {
      // Counts only files directly inside the immediate child folders; files at the top level or
      // nested deeper are not included. For example, subfolders A with files of 10 and 20 bytes
      // and B with one 5-byte file give 35.
      return dir.GetChildDirectories().SelectMany(subdir => subdir.GetChildFiles()).Sum(file => file.GetFileLength());
    }

    private static void SetupFus(Lifetimes.Lifetime lifetime, IDotTraceHomeUsagesCollector fus, ISnapshotsSettingsProvider settings)
    {
      // Reports each later change of the auto-cleanup switch and its date threshold to the usage
      // collector while `lifetime` lasts.
      settings.IsAutoCleanupByDateEnabled.Change.Advise_NoAcknowledgement(lifetime, d => fus.SetAutoDeleteSnapshotByTimeChanged(d.New));
      settings.CleanupByDateThreshold.Change.Advise_NoAcknowledgement(lifetime, d => fus.SetAutoDeleteSnapshotTimeChanged(d.New));
    }
  }
}
