/*
 * Provides the "Open Snapshot..." menu command. It shows a file dialog filtered to the known
 * snapshot types and hands the chosen file to `OpenSnapshotUtil` to open in an external viewer.
 */
namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Annotations;
  using Common.Util.DataPipes;
  using Common.Util.Shell.Viewers;
  using JetBrains.Application.UI.Controls.FileSystem;
  using JetBrains.Common.SnapshotManagement.Statistics;
  using JetBrains.DotTrace.Features.Util;
  using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
  using JetBrains.Profiler.Home.Presentation.Services;
  using JetBrains.Util;

  public class OpenSnapshotVm : CommandMenuItemBase
  {
    /// <summary>
    /// Built once for all instances. A literal `*` extension is kept as is; any other extension
    /// gets a `*` prefix, so ".ext" becomes "*.ext".
    /// </summary>
    private static readonly List<FileDialogFilter> ourOpenDialogFilters = SnapshotFileTypes.SnapshotFileTypeFilters.Select(x =>
      new FileDialogFilter
      {
        Name = x.DisplayName,
        Extensions = x.Extensions.Select(y => y == "*" ? y : $"*{y}").ToList()
      }).ToList();

    public OpenSnapshotVm([NotNull] OpenSnapshotUtil openSnapshotUtil, IDialogService dialogService)
    {
      if (openSnapshotUtil == null) throw new ArgumentNullException(nameof(openSnapshotUtil));

      DisplayName = "Open Snapshot...";
      AccessKey = "fo";
      // The command is always enabled. Each run awaits the dialog before acting.
      Command = DataProviders.True.ToCommand(async () =>
      {
        var result = await dialogService.ShowOpenFileDialog(null,
          new OpenFileDialogOptions { Filters = ourOpenDialogFilters });
        // An empty or null result, as from a cancelled dialog, ends the command silently.
        if (StringUtil.IsNullOrEmpty(result)) return;

        var snapshotPath = FileSystemPath.TryParse(result);
        // A path that cannot be parsed comes back empty and is ignored rather than passed on.
        if (snapshotPath.IsEmpty) return;

        openSnapshotUtil.OpenInExternalViewerOrShowError(snapshotPath, openReason: SnapshotOpenReason.AbOpenDialog.ToString());
      });
    }
  }
}
