/*
 * Row content that pairs a snapshot's live name with its icon. Ordering compares only the current
 * name values with current-culture rules, which lets the lite sorter sort by this object through
 * Comparer.Default.
 */
using System;
using System.ComponentModel;
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Lite
{
  public class SnapshotWithIconViewModel : INotifyPropertyChanged, IComparable<SnapshotWithIconViewModel>, IComparable
  {
    public SnapshotWithIconViewModel(IDataNotifier<string> name, IDataNotifier<object> icon)
    {
      Name = name;
      Icon = icon;
    }

    public IDataNotifier<string> Name { get; }
    public IDataNotifier<object> Icon { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    public int CompareTo(SnapshotWithIconViewModel other)
    {
      return string.Compare(Name.Value, other.Name.Value, StringComparison.CurrentCulture);
    }

    public int CompareTo(object obj)
    {
      // Used by non-generic comparers; an object of any other type throws instead of being
      // ordered.
      if (obj is SnapshotWithIconViewModel obj2) return CompareTo(obj2);
      throw new InvalidOperationException($"Invalid object type {obj.GetType()}, expected {typeof(SnapshotWithIconViewModel)}");
    }
  }
}
