/*
 * Shows the current entry-point mode in the footer as an icon and a name, and offers a command
 * that returns to mode selection. Each registered descriptor maps a mode to its switch data. The
 * model's current mode is then turned into that data, and from it into the icon, the name and the
 * visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using JetBrains.Application.UI.Commands;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels;

[UsedImplicitly]
public class DotTraceModeSwitchFooterViewModel : IFooterBar
{
  public DotTraceModeSwitchFooterViewModel(
    EntryPointModeOptions entryPointModeOptions,
    IEntryPointModeModel model,
    IAllRegisteredInstances<IEntryPointDescriptor> descriptors,
    MenuModel menuModel)
  {
    // LINQ ToDictionary throws if two descriptors report the same Mode.
    System.Collections.Generic.Dictionary<EntryPointMode, SwitchModelData> modes = descriptors.ToDictionary<IEntryPointDescriptor, EntryPointMode, SwitchModelData>((Func<IEntryPointDescriptor, EntryPointMode>) (d => d.Mode), (Func<IEntryPointDescriptor, SwitchModelData>) (d => d.SwitchModelData));
    // GetValueSafe gives null for a mode with no descriptor, and that null drives the visibility
    // check below.
    IDataProvider<SwitchModelData> l = model.EntryPointMode.Transform<EntryPointMode, SwitchModelData>((Func<EntryPointMode, SwitchModelData>) (t => DictionaryEx.GetValueSafe<EntryPointMode, SwitchModelData>(modes, t)));
    this.Icon = l.TransformSafe<SwitchModelData, IconId>((Func<SwitchModelData, IconId>) (t => t.WhiteIcon)).Publish<IconId>();
    this.ModeName = l.TransformSafe<SwitchModelData, string>((Func<SwitchModelData, string>) (t => t.FooterHeader)).Publish<string>();
    // The footer is visible only if more than one non-empty mode is supported and the current mode
    // has switch data. Otherwise it is constantly false.
    this.IsVisible = !entryPointModeOptions.MoreThanOneNotEmptyModeSupported ? DataNotifiers.False : l.Transform<SwitchModelData, bool>((Func<SwitchModelData, bool>) (t => t != (SwitchModelData) null)).Publish<bool>();
    this.ChangeModeCommand = (ICommand) new DelegateCommand((System.Action) (() =>
    {
      // Resets the menu to its first item before the mode becomes NotSelected.
      menuModel.SelectedMenuItemIndex.Value = 0;
      model.ChangeMode(EntryPointMode.NotSelected);
    }));
  }

  public IDataNotifier<bool> IsVisible { get; }

  public IDataNotifier<IconId> Icon { get; }

  public IDataNotifier<string> ModeName { get; }

  public ICommand ChangeModeCommand { get; }
}
