// Stand-in for the profiler home host's view-model interfaces (the host cannot be had here).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.UI.Icons;

namespace JetBrains.Profiler.Home.Presentation.ViewModels
{
  /// <summary>
  /// Marks a class the host's screens bind to.
  /// </summary>
  public interface IViewModel
  {
  }

  /// <summary>
  /// Marks the options view model of one profiling type.
  /// </summary>
  public interface IProfilingTypeOptionsVm
  {
  }

  /// <summary>
  /// A menu item that shows a screen: the screen's data context is built when the item is shown.
  /// </summary>
  public interface IContentMenuItem : IMenuItem
  {
    Guid Id { get; }
    IMenuItemActivator Activator { get; }
    IMenuItemInitializer Initializer { get; }
    IDataNotifier<object> LazyDataContext { get; }
  }

  /// <summary>
  /// The Snapshots item of the home menu.
  /// </summary>
  public interface ISnapshotsMenuItem : IContentMenuItem
  {
  }

  /// <summary>
  /// The home menu as the screens see it: they can switch to another item.
  /// </summary>
  public interface IMenuVm
  {
    /// <summary>
    /// Selects the content item with this id; false when the menu has no such item.
    /// </summary>
    bool NavigateTo(Guid menuItemId);
  }

  /// <summary>
  /// The recent snapshots as rows of a list screen.
  /// </summary>
  public interface ISnapshotListModel
  {
    /// <summary>
    /// The current rows; a new value whenever the stored snapshots change.
    /// </summary>
    IDataProvider<IEnumerable<ISnapshotModel>> Snapshots { get; }
  }
}

namespace JetBrains.Profiler.Home.Presentation.Interface.ViewModels
{
  /// <summary>
  /// Header of the start-profiling area.
  /// </summary>
  public interface IStartProfilingHeaderVm
  {
    IWriteableDataNotifier<bool> CollectFromStart { get; }
    IDataNotifier<bool> IsApiMode { get; }
  }

  /// <summary>
  /// The bar under the home menu.
  /// </summary>
  public interface IFooterBar
  {
    IDataNotifier<bool> IsVisible { get; }
    IDataNotifier<IconId> Icon { get; }
    IDataNotifier<string> ModeName { get; }
    ICommand ChangeModeCommand { get; }
  }
}

namespace JetBrains.Profiler.Home.Presentation.Interface.ViewModels.Lite
{
  /// <summary>
  /// What the lite snapshot list filters a row by.
  /// </summary>
  public interface IFilterableSnapshot
  {
    DateTime CreationDate { get; }
    string Name { get; }
  }
}

namespace JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces
{
  public interface ICoreHostOptionsVm
  {
    ICommandContainer EditHostAndCoreOptionsCommand { get; }
  }

  public interface IStartProfilingVm
  {
    ICommand StartProfilingCommand { get; }
  }

  /// <summary>
  /// The options part of the profiling screen, validated when the signal fires.
  /// </summary>
  public interface IProfileOptionsVm
  {
    ProfilingOptionsValidationVm Validation { get; }
    IDataSignal ValidationSignal { get; }
  }

  public interface IRemoteConnectionVm
  {
    IDataNotifier<bool> IsAvailable { get; }
    IDataNotifier<string> RemoteUrl { get; }
    ICommandContainer SwitchToRemoteCommand { get; }
    ICommandContainer SwitchToLocalCommand { get; }
    void SwitchToRemote();
    void SwitchToLocal();
  }

  /// <summary>
  /// One entry of the tutorials page.
  /// </summary>
  public interface ITutorialItemTopic
  {
  }
}
