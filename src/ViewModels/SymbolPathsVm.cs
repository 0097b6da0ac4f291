/*
 * Edits a semicolon-separated symbol path string. The controller holds the raw value, and the view
 * sees it through a notifier that turns null into an empty string. The commands add a chosen
 * folder or a server template and then fire SelectTextEvent so the view can place the caret or
 * select text.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel.Commands;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Util;
using Range = System.Range;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class SymbolPathsVm : IViewModel
  {
    private const char SymbolPathSeparator = ';';
    private const string SymbolServerTemplate = "srv*{local_cache_path}*";
    private readonly IDataController<string> mySymbolPathsController;
    /// <summary>
    /// Spans the braced placeholder in the template: "srv*" is 4 characters and the placeholder is
    /// 18, so 4 to 22.
    /// </summary>
    private readonly Range mySymbolServerTemplateRange = new Range(4, 22);

    public SymbolPathsVm([NotNull] IDialogService dialogService, string symbolPaths)
    {
      if (dialogService == null) throw new ArgumentNullException(nameof(dialogService));

      SelectTextEvent = DataProviders.CreateEvent<Range>();
      mySymbolPathsController = DataProviders.Create(symbolPaths);

      // Edits from the view are written back into the same controller, which then re-emits through
      // this transform.
      SymbolPaths = mySymbolPathsController.Transform(value => value ?? string.Empty).PublishWriteable(
        value => { mySymbolPathsController.Value = value; },
        true);

      // Null means default; the view shows an empty string, while GetSymbolPaths returns the raw
      // null.
      SetToDefaultCommand = new DelegateCommand(() => { mySymbolPathsController.Value = null; });

      AddLocalPathCommand = new DelegateCommand(async () =>
      {
        var folderPath =
          await dialogService.ShowOpenFolderDialog();

        // A cancelled dialog, or a folder that does not exist, leaves the paths unchanged and
        // fires no selection.
        if (string.IsNullOrEmpty(folderPath))
        {
          return;
        }

        var path = FileSystemPath.Parse(folderPath);

        if (!path.IsValidAndExistDirectory())
        {
          return;
        }

        mySymbolPathsController.Value = AddSymbolPath(SymbolPaths.Value, path.FullPath);
        // Places the caret right after the new entry, before the trailing newline appended when
        // the list was not empty.
        SelectTextEvent.Fire(new Range(
          mySymbolPathsController.Value.TrimEnd('\r', '\n').Length,
          mySymbolPathsController.Value.TrimEnd('\r', '\n').Length));
      });

      AddServerPathCommand = new DelegateCommand(() =>
      {
        mySymbolPathsController.Value = AddSymbolPath(SymbolPaths.Value, SymbolServerTemplate);

        // The template was just appended at the end, so the last occurrence is the new one.
        var index = mySymbolPathsController.Value.LastIndexOf(SymbolServerTemplate, StringComparison.Ordinal);
        if (index >= 0)
        {
          SelectTextEvent.Fire(new Range(mySymbolServerTemplateRange.Start.Value + index,
            mySymbolServerTemplateRange.End.Value + index));
        }
      });
    }

    public IWriteableDataNotifier<string> SymbolPaths { get; }
    public DelegateCommand SetToDefaultCommand { get; }
    public DelegateCommand AddLocalPathCommand { get; }
    public DelegateCommand AddServerPathCommand { get; }
    public IDataEvent<Range> SelectTextEvent { get; }
    public string GetSymbolPaths() => mySymbolPathsController.Value;

    private string AddSymbolPath(string symbolServers, string server)
    {
      // Trailing whitespace and separators are stripped so the joined list has no empty entries.
      // For example, "a; " becomes "a", then "a;" + NewLine + server + ";" + NewLine. An empty
      // list returns the server alone, with no separator.
      if (server.IsNullOrEmpty()) return symbolServers;

      var result = symbolServers ?? string.Empty;
      result = result.Trim().TrimEnd(SymbolPathSeparator);
      return !result.IsNullOrEmpty()
        ? $"{result};{Environment.NewLine}{server};{Environment.NewLine}"
        : server;
    }
  }
}
