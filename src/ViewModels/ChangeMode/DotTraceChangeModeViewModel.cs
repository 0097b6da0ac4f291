/*
 * Builds the launch-mode menu. Each registered entry point descriptor that supplies switch data
 * becomes one item: its gray icon, header and description form the item content, and its command
 * switches the entry-point mode model to that descriptor's mode.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  [UsedImplicitly]
  public class DotTraceChangeModeViewModel
  {
    public DotTraceChangeModeViewModel(
      IEntryPointModeModel model,
      IAllRegisteredInstances<IEntryPointDescriptor> descriptors)
    {
      var modes = new List<DotTraceChangeModeElementViewModel>();

      foreach (var descriptor in descriptors)
      {
        var modeData = descriptor.SwitchModelData;
        // Descriptors without switch data get no menu item.
        if (modeData == null) continue;

        var content = new DotTraceChangeModeElementContentViewModel(modeData.GrayIcon,
          modeData.SelectItemHeader, modeData.SelectItemDescription);

        // Mode is read here, at construction, so each command switches to the mode the descriptor
        // had when the menu was built.
        var mode = descriptor.Mode;
        modes.Add(new DotTraceChangeModeElementViewModel(content, modeData.AccessKey, () => model.ChangeMode(mode)));
      }

      Modes = modes;
    }

    /// <summary>
    ///   Список элементов меню выбора режима профилирования.
    /// </summary>
    public IEnumerable<object> Modes { get; }
  }
}
