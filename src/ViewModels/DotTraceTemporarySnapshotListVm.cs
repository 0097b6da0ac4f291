/*
 * Shows only temporary dotTrace snapshots. It reuses the generic snapshot list view model for
 * logging, threading, dialogs, validation, the menu and file location, and narrows only its
 * filter.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Util;
using JetBrains.dotTrace.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class DotTraceTemporarySnapshotListVm : SnapshotListVm<DotTraceSnapshotModel>
  {
    /// <summary>
    /// Only the activator's IsActive value is handed to the base class, not the activator itself.
    /// </summary>
    public DotTraceTemporarySnapshotListVm(
      Lifetime lifetime, [NotNull] ILogger logger, [NotNull] IThreading threading,
      [NotNull] IDialogService dialogService, [NotNull] MenuItemActivator activator, [NotNull] ISnapshotListModel model,
      [NotNull] ISnapshotValidationFactory validationFactory, [NotNull] Lazy<IMenuVm> menuVm,
      [NotNull] ICommonLocateFile locateFileService)
      : base(lifetime, logger, threading, dialogService, model, validationFactory, menuVm, activator.IsActive, locateFileService)
    {
    }

    /// <summary>
    /// A snapshot is shown only when the base filter accepts it and IsTemporary is true. A
    /// temporary snapshot that the base filter rejects stays hidden, and a permanent one never
    /// appears.
    /// </summary>
    protected override bool FilterSnapshots(DotTraceSnapshotModel snapshot)
    {
      return base.FilterSnapshots(snapshot) && snapshot.IsTemporary.Value;
    }
  }
}
