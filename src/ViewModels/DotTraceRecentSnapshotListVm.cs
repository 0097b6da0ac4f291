/*
 * Shows recent snapshots as a home menu item. Loading, selection and validation come from the
 * generic snapshot-list base class. This subclass adds a sorter built from product settings, an
 * access key, and a data rule that tags how snapshots were opened. It also exposes selection and
 * sorting through IDotTraceRecentSnapshotListVm.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.SnapshotManagement.Statistics;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel.Sorting;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Lite;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Profiler.Resources;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels;

public class DotTraceRecentSnapshotListVm : 
  SnapshotListMenuItemVm<DotTraceSnapshotModel, SnapshotSortKey>,
  IDotTraceRecentSnapshotListVm,
  ISnapshotsMenuItem,
  IContentMenuItem,
  IMenuItem
{
  public DotTraceRecentSnapshotListVm(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] IThreading threading, [NotNull] IDialogService dialogService, [NotNull] MenuItemActivator activator, [NotNull] IMenuItemInitializer initializer, [NotNull] DotTraceSnapshotListModel model, [NotNull] ISnapshotValidationFactory validationFactory, [NotNull] Lazy<IMenuVm> menuVm, [NotNull] IRecentSnapshotsUtils recentSnapshotsUtils, [NotNull] DotTraceProfilerProductSettings productSettings)
    : base(lifetime, logger, threading, dialogService, activator, initializer, (ISnapshotListModel) model, validationFactory, menuVm, recentSnapshotsUtils, DotTraceSnapshotListHelpers.CreateSorter(productSettings))
  {
    this.AccessKey = "fk";
    // Registers a data rule so that the artifact-open-origin data reads as the string form of
    // SnapshotOpenReason.AbFromSession.
    this.myDataRules.AddRule<string>(RecentSnapshotsUtils.ArtifactOpenOriginData.Id, RecentSnapshotsUtils.ArtifactOpenOriginData, SnapshotOpenReason.AbFromSession.ToString());
  }

  public override Guid Id => HomeMenuItemConstants.SnapshotsId;

  public override string DisplayName => UITexts.HomeMenuItem_Snapshots;

  /// <summary>
  /// These explicit interface members only forward to the base's SelectedSnapshot, SelectedItems
  /// and Sorter, so IDotTraceRecentSnapshotListVm callers see the same instances.
  /// </summary>
  IDataNotifier<ISnapshotVm<DotTraceSnapshotModel>> IDotTraceRecentSnapshotListVm.SelectedSnapshot => this.SelectedSnapshot;

  IEnumerable IDotTraceRecentSnapshotListVm.SelectedItems => this.SelectedItems;

  ISorter<SnapshotSortKey> IDotTraceRecentSnapshotListVm.Sorter => this.Sorter;
}
