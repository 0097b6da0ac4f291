// Stand-in for the profiler home host's snapshot list view models: rows, filter, order, selection
// and per-row validation (the host cannot be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.Application.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel.Commands;
using JetBrains.Common.Util.ViewModel.Sorting;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Util;

namespace JetBrains.Profiler.Home.Presentation.ViewModels
{
  /// <summary>
  /// A list that reports its changes.
  /// </summary>
  public class ListEvents<T> : ObservableCollection<T>
  {
  }

  /// <summary>
  /// The selected rows of a snapshot list; rows that leave the list leave the selection too.
  /// </summary>
  public class SnapshotSelectionVm<TModel> : IObservableSelectionVm<TModel, ISnapshotVm<TModel>, string>
  {
    private readonly IDataController<ISnapshotVm<TModel>> mySelectedItem = DataProviders.Create<ISnapshotVm<TModel>>();

    public SnapshotSelectionVm(Lifetime lifetime, IDataProvider<IReadOnlyList<ISnapshotVm<TModel>>> rows)
    {
      SelectedItem = mySelectedItem.Publish();
      Items.CollectionChanged += (_, _) => mySelectedItem.Value = Items.FirstOrDefault();
      rows.Subscribe(lifetime, list =>
      {
        foreach (var gone in Items.Where(item => list == null || !list.Contains(item)).ToList())
          Items.Remove(gone);
      });
    }

    public ListEvents<ISnapshotVm<TModel>> Items { get; } = new ListEvents<ISnapshotVm<TModel>>();
    public ObservableCollection<ISnapshotVm<TModel>> SelectedItems => Items;
    public IDataNotifier<ISnapshotVm<TModel>> SelectedItem { get; }
  }

  /// <summary>
  /// One row of a snapshot list.
  /// </summary>
  public interface ISnapshotVm<out TModel>
  {
    TModel Model { get; }
    IDataNotifier<string> Name { get; }
    DateTime CreationDate { get; }
    IDataNotifier<DateTime> LastAccessDate { get; }
    IDataNotifier<long> Size { get; }
    SnapshotValidation Validation { get; }
  }

  public class SnapshotVm<TModel> : ISnapshotVm<TModel> where TModel : RecentSnapshotModelBase
  {
    public SnapshotVm(TModel model, SnapshotValidation validation)
    {
      Model = model ?? throw new ArgumentNullException(nameof(model));
      Validation = validation;
      Name = model.Name.Publish();
      LastAccessDate = model.LastAccessDate.Publish();
      Size = model.Size.Publish();
    }

    public TModel Model { get; }
    public IDataNotifier<string> Name { get; }
    public DateTime CreationDate => Model.CreationDate;
    public IDataNotifier<DateTime> LastAccessDate { get; }
    public IDataNotifier<long> Size { get; }
    public SnapshotValidation Validation { get; }

    public override string ToString() => Name.Value;
  }

  /// <summary>
  /// The snapshots of a list model as rows: filtered by text (and by the subclass), ordered,
  /// selectable, each with its validation; the total size of the shown rows.
  /// </summary>
  public class SnapshotListVm<TModel> : IViewModel where TModel : RecentSnapshotModelBase
  {
    private readonly Lifetime myLifetime;
    private readonly ISnapshotValidationFactory myValidationFactory;
    private readonly Dictionary<TModel, KeyValuePair<LifetimeDefinition, SnapshotVm<TModel>>> myRows =
      new Dictionary<TModel, KeyValuePair<LifetimeDefinition, SnapshotVm<TModel>>>();
    private readonly IDataController<string> myFilter = DataProviders.Create(string.Empty);
    private readonly IDataController<int> myOrderVersion = DataProviders.Create(0);
    private readonly IDataController<int> mySelectedCount = DataProviders.Create(0);

    public SnapshotListVm(Lifetime lifetime, ILogger logger, IThreading threading, IDialogService dialogService,
      ISnapshotListModel model, ISnapshotValidationFactory validationFactory, Lazy<IMenuVm> menuVm,
      IDataProvider<bool> isActive, ICommonLocateFile locateFileService)
    {
      if (model == null) throw new ArgumentNullException(nameof(model));
      if (menuVm == null) throw new ArgumentNullException(nameof(menuVm));
      myLifetime = lifetime;
      myValidationFactory = validationFactory ?? throw new ArgumentNullException(nameof(validationFactory));

      FilterString = myFilter.PublishWriteable();
      var rows = model.Snapshots.Combine(myFilter, myOrderVersion, (snapshots, _, _) => BuildRows(snapshots));
      Snapshots = rows.Publish();
      TotalSnapshotsSize = rows.Transform(list => list.Sum(row => row.Model.Size.Value)).Publish();

      var selection = new SnapshotSelectionVm<TModel>(lifetime, rows);
      selection.Items.CollectionChanged += (_, _) => mySelectedCount.Value = selection.Items.Count;
      Selection = selection;
      SelectedSnapshots = selection.Items;
      SelectedSnapshot = selection.SelectedItem;
      HasSingleSelected = mySelectedCount.Transform(count => count == 1).Publish();
      HasMultiSelected = mySelectedCount.Transform(count => count > 1).Publish();

      // Revalidate the rows each time the list is shown, so a deleted file is reported.
      isActive?.Subscribe(lifetime, active =>
      {
        if (active)
          foreach (var row in Snapshots.Value ?? new ISnapshotVm<TModel>[0])
            row.Validation?.ValidationController.Validate();
      });

      NavigateToSettingsCommand = DataProviders.True.ToCommand(() => menuVm.Value.NavigateTo(HomeMenuItemConstants.SettingsId));
      NavigateToProfilingCommand = new DelegateCommand(() => menuVm.Value.NavigateTo(HomeMenuItemConstants.ProfileId));
      LocateSnapshotCommand = mySelectedCount.Transform(count => count == 1).ToCommand(() =>
      {
        if (SelectedSnapshot.Value != null)
          locateFileService?.LocateFile(SelectedSnapshot.Value.Model.IndexFile);
      });
    }

    public IWriteableDataNotifier<string> FilterString { get; }
    public IDataNotifier<IReadOnlyList<ISnapshotVm<TModel>>> Snapshots { get; }
    public IDataNotifier<long> TotalSnapshotsSize { get; }
    public IObservableSelectionVm<TModel, ISnapshotVm<TModel>, string> Selection { get; }
    public IDataNotifier<ISnapshotVm<TModel>> SelectedSnapshot { get; }
    public ListEvents<ISnapshotVm<TModel>> SelectedSnapshots { get; }
    public IEnumerable SelectedItems => Selection.SelectedItems;
    public IDataNotifier<bool> HasSingleSelected { get; }
    public IDataNotifier<bool> HasMultiSelected { get; }
    public ICommand NavigateToSettingsCommand { get; }
    public DelegateCommand NavigateToProfilingCommand { get; }
    public ICommand LocateSnapshotCommand { get; }

    /// <summary>
    /// Which snapshots show; the base keeps those whose name contains the filter text.
    /// </summary>
    protected virtual bool FilterSnapshots(TModel snapshot)
    {
      var filter = myFilter.Value;
      return string.IsNullOrEmpty(filter) || (snapshot.Name.Value ?? "").IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }

    /// <summary>
    /// The order of the shown rows; the base keeps the model's order.
    /// </summary>
    protected virtual IEnumerable<ISnapshotVm<TModel>> Order(IEnumerable<ISnapshotVm<TModel>> rows) => rows;

    /// <summary>
    /// Recomputes the order, e.g. after the sort key changed.
    /// </summary>
    protected void RefreshOrder() => myOrderVersion.Value++;

    private IReadOnlyList<ISnapshotVm<TModel>> BuildRows(IEnumerable<ISnapshotModel> snapshots)
    {
      var models = (snapshots ?? Enumerable.Empty<ISnapshotModel>()).OfType<TModel>().ToList();
      // A row lives while its snapshot is in the model; its validation ends with it.
      foreach (var gone in myRows.Keys.Except(models).ToList())
      {
        myRows[gone].Key.Terminate();
        myRows.Remove(gone);
      }
      foreach (var model in models.Where(model => !myRows.ContainsKey(model)))
      {
        var rowLifetime = new LifetimeDefinition(myLifetime);
        var row = new SnapshotVm<TModel>(model, myValidationFactory.CreateValidationForSnapshot(rowLifetime.Lifetime, model));
        myRows[model] = new KeyValuePair<LifetimeDefinition, SnapshotVm<TModel>>(rowLifetime, row);
      }
      return Order(models.Where(FilterSnapshots).Select(model => (ISnapshotVm<TModel>) myRows[model].Value)).ToList();
    }
  }

  /// <summary>
  /// The Snapshots menu item: a snapshot list ordered by a remembered sort key, whose opens carry
  /// the list's data rules.
  /// </summary>
  public abstract class SnapshotListMenuItemVm<TModel, TSortKey> : SnapshotListVm<TModel>, ISnapshotsMenuItem
    where TModel : RecentSnapshotModelBase
  {
    protected readonly DataRules myDataRules = new DataRules();

    protected SnapshotListMenuItemVm(Lifetime lifetime, ILogger logger, IThreading threading, IDialogService dialogService,
      IMenuItemActivator activator, IMenuItemInitializer initializer, ISnapshotListModel model,
      ISnapshotValidationFactory validationFactory, Lazy<IMenuVm> menuVm, IRecentSnapshotsUtils recentSnapshotsUtils,
      SorterVm<TSortKey, ISnapshotVm<TModel>> sorter)
      : base(lifetime, logger, threading, dialogService, model, validationFactory, menuVm, activator?.IsActive, null)
    {
      Activator = activator ?? throw new ArgumentNullException(nameof(activator));
      Initializer = initializer ?? throw new ArgumentNullException(nameof(initializer));
      if (recentSnapshotsUtils == null) throw new ArgumentNullException(nameof(recentSnapshotsUtils));
      Sorter = sorter ?? throw new ArgumentNullException(nameof(sorter));
      LazyDataContext = DataProviders.CreateConst<object>(this).Publish();
      sorter.SortKey.Subscribe(lifetime, _ => RefreshOrder());
    }

    public abstract Guid Id { get; }
    public abstract string DisplayName { get; }
    public string AccessKey { get; protected set; }
    public IMenuItemActivator Activator { get; }
    public IMenuItemInitializer Initializer { get; }
    public IDataNotifier<object> LazyDataContext { get; }
    public SorterVm<TSortKey, ISnapshotVm<TModel>> Sorter { get; }

    protected override IEnumerable<ISnapshotVm<TModel>> Order(IEnumerable<ISnapshotVm<TModel>> rows) =>
      Sorter == null ? rows : rows.OrderBy(row => row, Sorter.Comparer);
  }
}
