// Stand-in for the shared view-model helpers' sorting and list building (the library cannot be had
// here): a sorter whose chosen key is kept in a settings slot, and a live list of view models that
// follows its source, filter, search text and sort key.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DynamicData;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel.Helpers;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels.Lite;

namespace JetBrains.Common.Util.ViewModel.Sorting
{
  public interface ISorter<TKey>
  {
    /// <summary>
    /// The key the list is sorted by; a choice is remembered.
    /// </summary>
    IDataController<TKey> SortKey { get; }
  }

  /// <summary>
  /// Sorts TItem by one of its keys. Each key brings its comparison (a descending one already compares
  /// right against left); the chosen key is stored by name in the settings slot.
  /// </summary>
  public class SorterVm<TKey, TItem> : ISorter<TKey>
  {
    private readonly List<(TKey key, Comparison<TItem> comparison)> myKeys = new List<(TKey, Comparison<TItem>)>();
    private readonly IProperty<string> myStoredKey;

    public SorterVm([NotNull] IContextBoundSettingsStoreLive settings, [NotNull] string slot)
    {
      if (settings == null)
        throw new ArgumentNullException(nameof(settings));
      myStoredKey = settings.GetSlotProperty<string>(Lifetime.Eternal, slot ?? throw new ArgumentNullException(nameof(slot)), null);
      SortKey.AdviseChange(Lifetime.Eternal, () => myStoredKey.Value = SortKey.Value?.ToString());
      Comparer = Comparer<TItem>.Create((x, y) => FindComparison(SortKey.Value)(x, y));
    }

    public IReadOnlyList<TKey> Keys => myKeys.Select(k => k.key).ToList();

    public IDataController<TKey> SortKey { get; } = DataProviders.Create<TKey>();

    /// <summary>
    /// Compares by the key selected at the time of comparing.
    /// </summary>
    public IComparer<TItem> Comparer { get; }

    public SorterVm<TKey, TItem> WithAscKey(TKey key, Comparison<TItem> comparison) => WithKey(key, comparison);

    public SorterVm<TKey, TItem> WithDescKey(TKey key, Comparison<TItem> comparison) => WithKey(key, comparison);

    /// <summary>
    /// Selects the stored key, or the given default when none of the keys is stored.
    /// </summary>
    public SorterVm<TKey, TItem> InitializeUsingDefault(TKey defaultKey)
    {
      var stored = myKeys.Select(k => k.key).Where(k => k.ToString() == myStoredKey.Value).ToList();
      SortKey.Value = stored.Count > 0 ? stored[0] : defaultKey;
      return this;
    }

    private SorterVm<TKey, TItem> WithKey(TKey key, Comparison<TItem> comparison)
    {
      myKeys.Add((key, comparison ?? throw new ArgumentNullException(nameof(comparison))));
      return this;
    }

    private Comparison<TItem> FindComparison(TKey key)
    {
      foreach (var k in myKeys)
        if (Equals(k.key, key))
          return k.comparison;
      return (_, _) => 0;
    }
  }

  public static class LiteSnapshotListHelpers
  {
    /// <summary>
    /// The view models of the source's items that pass the filter, the creation-date filter and the search
    /// text (part of the name, any case), in the sorter's order. A view model is built when its item comes
    /// and its lifetime ends when the item goes or the list's lifetime ends.
    /// </summary>
    public static ReadOnlyObservableCollection<TVm> BuildList<TModel, TId, TVm, TSortKey>(Lifetime lifetime,
      IObservable<IChangeSet<TModel, TId>> source, IViewModelFactory<TModel, TVm> viewModelFactory,
      [CanBeNull] IDataProvider<Func<TModel, bool>> filter, [CanBeNull] IDataProvider<Func<DateTime, bool>> creationDateFilter,
      [CanBeNull] IDataProvider<string> search, SorterVm<TSortKey, TVm> sorter) where TVm : IFilterableSnapshot
    {
      var items = new Dictionary<TId, (TModel model, TVm vm, LifetimeDefinition lifetime)>();
      var list = new ObservableCollection<TVm>();

      void Refresh()
      {
        if (!lifetime.IsAlive)
          return;
        var modelFilter = filter?.Value;
        var dateFilter = creationDateFilter?.Value;
        var text = search?.Value;
        List<TVm> shown;
        lock (items)
          shown = items.Values
            .Where(i => modelFilter == null || modelFilter(i.model))
            .Select(i => i.vm)
            .Where(vm => dateFilter == null || dateFilter(vm.CreationDate))
            .Where(vm => string.IsNullOrEmpty(text) || (vm.Name ?? "").Contains(text, StringComparison.CurrentCultureIgnoreCase))
            .OrderBy(vm => vm, sorter.Comparer)
            .ToList();
        if (shown.SequenceEqual(list))
          return;
        list.Clear();
        foreach (var vm in shown)
          list.Add(vm);
      }

      void Remove(TId id)
      {
        if (items.Remove(id, out var old))
          old.lifetime.Terminate();
      }

      var subscription = source.Subscribe(changes =>
      {
        lock (items)
          foreach (var change in changes)
          {
            if (change.Reason == ChangeReason.Remove || change.Reason == ChangeReason.Update)
              Remove(change.Key);
            if (change.Reason == ChangeReason.Add || change.Reason == ChangeReason.Update)
            {
              var itemLifetime = new LifetimeDefinition(lifetime);
              items[change.Key] = (change.Current, viewModelFactory.BuildViewModel(itemLifetime.Lifetime, change.Current), itemLifetime);
            }
          }
        Refresh();
      });
      lifetime.OnTermination(subscription.Dispose);

      filter?.AdviseChange(lifetime, Refresh);
      creationDateFilter?.AdviseChange(lifetime, Refresh);
      search?.AdviseChange(lifetime, Refresh);
      sorter.SortKey.AdviseChange(lifetime, Refresh);
      return new ReadOnlyObservableCollection<TVm>(list);
    }
  }
}
