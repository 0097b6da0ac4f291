/*
 * Offers a switch to remote profiling. The remote command opens a remote-connections dialog
 * through the dialog service. Availability depends on the runtime platform.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Communication;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.HabitatDetector;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels;

public class DotTraceRemoteConnectionVm : IRemoteConnectionVm
{
  private readonly IDialogService myDialogService;
  [CanBeNull]
  private readonly IJetBrainsResourceMappingProvider myResourceMappingProvider;

  public DotTraceRemoteConnectionVm([NotNull] IDialogService dialogService, [CanBeNull] IJetBrainsResourceMappingProvider resourceMappingProvider)
  {
    this.myDialogService = dialogService ?? throw new ArgumentNullException(nameof (dialogService));
    this.myResourceMappingProvider = resourceMappingProvider;
    // RemoteUrl starts as null and nothing in this class sets it.
    this.RemoteUrl = DataProviders.Create<string>((string) null).Publish<string>();
    // The platform is checked once, so availability is a fixed value: true only on Windows.
    this.IsAvailable = (PlatformUtil.RuntimePlatform == JetPlatform.Windows).AsDataNotifier();
    // Both commands use DataProviders.True as their condition, so they are always enabled, even
    // where IsAvailable is false.
    this.SwitchToRemoteCommand = DataProviders.True.ToCommand(new Action(this.SwitchToRemote));
    this.SwitchToLocalCommand = DataProviders.True.ToCommand(new Action(this.SwitchToLocal));
  }

  public IDataNotifier<bool> IsAvailable { get; }

  public IDataNotifier<string> RemoteUrl { get; }

  public ICommandContainer SwitchToRemoteCommand { get; }

  public ICommandContainer SwitchToLocalCommand { get; }

  /// <summary>
  /// Because the method is async void, a caller cannot await the dialog or observe its exceptions.
  /// The dialog view model gets the optional resource mapping provider, which may be null.
  /// </summary>
  public async void SwitchToRemote()
  {
    DialogOptions d = new DialogOptions()
    {
      WindowTitle = "Remote Connection Settings",
      WindowHeight = 400d,
      WindowWidth = 550d
    };
    RemoteConnectionsDialogVm f = new RemoteConnectionsDialogVm(this.myResourceMappingProvider);
    await this.myDialogService.ShowContentDialog<RemoteConnectionsDialogVm>(f, (object) null, d);
  }

  public void SwitchToLocal()
  {
  }
}
