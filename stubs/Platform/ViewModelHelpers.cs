// Stand-in for the shared view-model helpers library (it cannot be had here): commands, selection,
// view-model factories and the human-readable cells of lists (dates, durations, sizes, icons).
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;

namespace JetBrains.Common.Util.ViewModel.Commands
{
  /// <summary>
  /// A command that is always enabled and runs its action: the platform's delegate command under the
  /// helpers library's name.
  /// </summary>
  public class DelegateCommand : JetBrains.Application.UI.Commands.DelegateCommand
  {
    public DelegateCommand(Action action) : base(action)
    {
    }
  }

  /// <summary>
  /// The selection of a list of view models of TModel items, each known by its TKey.
  /// </summary>
  public interface IObservableSelectionVm<TModel, TVm, TKey>
  {
    ObservableCollection<TVm> SelectedItems { get; }
  }
}

namespace JetBrains.Common.Util.ViewModel.Helpers
{
  public interface IViewModelFactory<in TModel, out TVm>
  {
    /// <summary>
    /// Builds the view model of one item; lt ends when the item leaves the list.
    /// </summary>
    TVm BuildViewModel(Lifetime lt, TModel model);
  }

  /// <summary>
  /// A date and time cell: shown in local time, sorted by the raw value.
  /// </summary>
  public sealed class HumanReadableDateAndTimeViewModel : IComparable
  {
    public HumanReadableDateAndTimeViewModel(DateTime rawDateTime)
    {
      RawDateTime = rawDateTime;
      var local = rawDateTime.Kind == DateTimeKind.Utc ? rawDateTime.ToLocalTime() : rawDateTime;
      Text = local.Date == DateTime.Today
        ? "Today " + local.ToString("t", CultureInfo.CurrentCulture)
        : local.ToString("g", CultureInfo.CurrentCulture);
    }

    public DateTime RawDateTime { get; }
    public string Text { get; }

    public int CompareTo(object obj) => obj is HumanReadableDateAndTimeViewModel other ? RawDateTime.CompareTo(other.RawDateTime) : 1;

    public override string ToString() => Text;
  }

  /// <summary>
  /// A cell that shows a text and sorts by the raw value it was made from.
  /// </summary>
  public sealed class HumanReadableValueViewModel : IComparable
  {
    public HumanReadableValueViewModel(IComparable raw, string text)
    {
      Raw = raw;
      Text = text;
    }

    public IComparable Raw { get; }
    public string Text { get; }

    public int CompareTo(object obj) => obj is HumanReadableValueViewModel other ? Raw.CompareTo(other.Raw) : 1;

    public override string ToString() => Text;
  }

  /// <summary>
  /// An icon drawn at a fixed size with a tooltip.
  /// </summary>
  public sealed class IconWithTooltipViewModel
  {
    public IconWithTooltipViewModel(IconId icon, string tooltip, int size)
    {
      Icon = icon;
      Tooltip = tooltip;
      Size = size;
    }

    public IconId Icon { get; }
    public string Tooltip { get; }
    public int Size { get; }

    public override string ToString() => Tooltip;
  }

  public static class CommonViewModelHelpers
  {
    private static readonly string[] ourSizeUnits = { "B", "KB", "MB", "GB", "TB" };

    public static HumanReadableDateAndTimeViewModel ToHumanReadable(this DateTime dateTime) => new HumanReadableDateAndTimeViewModel(dateTime);

    /// <summary>
    /// A duration as "h:mm:ss".
    /// </summary>
    public static HumanReadableValueViewModel ToHumanReadable(TimeSpan duration)
    {
      var sign = duration < TimeSpan.Zero ? "-" : "";
      var d = duration.Duration();
      return new HumanReadableValueViewModel(duration, $"{sign}{(int) d.TotalHours}:{d.Minutes:00}:{d.Seconds:00}");
    }

    /// <summary>
    /// A size in bytes with a binary unit, such as "1.5 MB".
    /// </summary>
    public static HumanReadableValueViewModel ToHumanReadableSize(this long bytes)
    {
      double value = bytes;
      var unit = 0;
      while (Math.Abs(value) >= 1024 && unit < ourSizeUnits.Length - 1)
      {
        value /= 1024;
        unit++;
      }
      var text = unit == 0 ? $"{bytes} B" : value.ToString("0.#", CultureInfo.CurrentCulture) + " " + ourSizeUnits[unit];
      return new HumanReadableValueViewModel(bytes, text);
    }

    public static IconWithTooltipViewModel ToFixedSizeIconWithTooltip(IconId icon, string tooltip, int size) => new IconWithTooltipViewModel(icon, tooltip, size);
  }
}
