// Stand-in for the profiler's line-by-line settings dialogs: the symbol search policy and the code
// filters (the profiler's dialogs cannot be had here). Edits apply directly to what they edit.
using System;
using System.Linq;
using System.Windows.Input;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.DotTrace.Common.Controls.Windows.Settings.SymbolSearchPolicy
{
  /// <summary>
  /// The symbol search policy of the current host: the symbol folders, one per line, and whether symbol
  /// servers are asked. Add Folder appends a folder chosen in the folder dialog.
  /// </summary>
  public class SymbolSearchPolicyPageVm
  {
    public SymbolSearchPolicyPageVm(Lifetime lifetime, IDialogService dialogService, IDataProvider<IHost> host,
      IAsyncCommonFileDialogs fileDialogs)
    {
      var policy = host.Value?.GetComponent<SymbolSearchInfo>() ?? new SymbolSearchInfo();
      var paths = DataProviders.Create(string.Join(Environment.NewLine, policy.SearchPaths));
      SearchPaths = paths.PublishWriteable(text =>
      {
        policy.SearchPaths = text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
        paths.Value = text;
      });
      UseSymbolServers = DataProviders.Create(policy.UseSymbolServers)
        .PublishWriteable(value => policy.UseSymbolServers = value);
      AddFolderCommand = DataProviders.True.ToCommand(async () =>
      {
        var folder = await fileDialogs.BrowseForFolderAsync("Symbol Folder");
        if (folder != null && !folder.IsEmpty && lifetime.IsAlive)
          SearchPaths.Value = (SearchPaths.Value.Length > 0 ? SearchPaths.Value + Environment.NewLine : "") + folder.FullPath;
      });
    }

    public IWriteableDataNotifier<string> SearchPaths { get; }
    public IWriteableDataNotifier<bool> UseSymbolServers { get; }
    public ICommand AddFolderCommand { get; }
  }

  public class SymbolSearchPolicyDialogModel
  {
    public SymbolSearchPolicyDialogModel(SymbolSearchPolicyPageVm page, bool isReadOnly)
    {
      Page = page ?? throw new ArgumentNullException(nameof(page));
      IsReadOnly = isReadOnly;
    }

    public SymbolSearchPolicyPageVm Page { get; }
    public bool IsReadOnly { get; }
  }

  public class EditSymbolSearchPolicyVm
  {
    public EditSymbolSearchPolicyVm(Lifetime lifetime, SymbolSearchPolicyDialogModel model)
    {
      Model = model ?? throw new ArgumentNullException(nameof(model));
    }

    public string Title => "Symbol Search Policy";
    public SymbolSearchPolicyDialogModel Model { get; }
  }

  /// <summary>
  /// The line-by-line code filters, one pattern per line, and the mask that applies them.
  /// </summary>
  public class EditCodeFiltersListVm
  {
    public EditCodeFiltersListVm(Lifetime lifetime, IDialogService dialogService, IDataController<string[]> filters,
      IDataController<string> filterMask)
    {
      if (filters == null) throw new ArgumentNullException(nameof(filters));
      Filters = filters.Transform(lines => string.Join(Environment.NewLine, lines ?? new string[0]))
        .PublishWriteable(text => filters.Value = text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToArray());
      FilterMask = (filterMask ?? throw new ArgumentNullException(nameof(filterMask))).PublishWriteable();
    }

    public string Title => "Code Filters";
    public IWriteableDataNotifier<string> Filters { get; }
    public IWriteableDataNotifier<string> FilterMask { get; }
  }
}
