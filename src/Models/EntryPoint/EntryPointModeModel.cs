/*
 * Holds the persisted entry-point mode. It binds a live settings store for the lifetime and wraps
 * DotTraceHomeSettings.EntryPoint in a data controller. It then exposes a provider that swaps any
 * mode EntryPointModeOptions rejects for its default. ChangeMode writes the raw setting, so an
 * unsupported value can be stored while still reading as the default.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class EntryPointModeModel : IEntryPointModeModel
{
  private readonly IDataController<EntryPointMode> myEntryPointModeController;

  public EntryPointModeModel(Lifetime lifetime, DotTraceProfilerProductSettings settings,
    EntryPointModeOptions entryPointModeOptions)
  {
    var liveStore = settings.BindToContextLive(lifetime);
    myEntryPointModeController = liveStore.GetValueProperty<DotTraceHomeSettings, EntryPointMode>(lifetime,
        s => s.EntryPoint, null)
      .ToDataController(lifetime);
    // Example: if Unity is the only non-empty mode, a stored General or NotSelected reads as
    // Unity, because IsModeSupported then matches only DefaultMode.
    EntryPointMode = myEntryPointModeController.Transform(mode =>
      !entryPointModeOptions.IsModeSupported(mode) ? entryPointModeOptions.DefaultMode : mode);
  }

  public IDataProvider<EntryPointMode> EntryPointMode { get; }

  public void ChangeMode(EntryPointMode mode)
  {
    myEntryPointModeController.Value = mode;
  }
}
