// Stand-in for the profiler's line-by-line settings dialogs: the symbol search policy and the code
// filters (the profiler's dialogs cannot be had here). The console dialog shows them by their type's name.
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Host;

namespace JetBrains.DotTrace.Common.Controls.Windows.Settings.SymbolSearchPolicy
{
  /// <summary>
  /// The symbol search policy page of the current host.
  /// </summary>
  public class SymbolSearchPolicyPageVm
  {
    public SymbolSearchPolicyPageVm(Lifetime lifetime, IDialogService dialogService, IDataProvider<IHost> host,
      IAsyncCommonFileDialogs fileDialogs)
    {
    }
  }

  public class SymbolSearchPolicyDialogModel
  {
    public SymbolSearchPolicyDialogModel(SymbolSearchPolicyPageVm page, bool isReadOnly)
    {
    }
  }

  public class EditSymbolSearchPolicyVm
  {
    public EditSymbolSearchPolicyVm(Lifetime lifetime, SymbolSearchPolicyDialogModel model)
    {
    }
  }

  /// <summary>
  /// The line-by-line code filters and the mask that applies them.
  /// </summary>
  public class EditCodeFiltersListVm
  {
    public EditCodeFiltersListVm(Lifetime lifetime, IDialogService dialogService, IDataController<string[]> filters,
      IDataController<string> filterMask)
    {
    }
  }
}
