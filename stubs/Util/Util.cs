// Stand-in for the platform utility library's helpers (platform, strings, collections, assertions; the library
// cannot be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.HabitatDetector;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.HabitatDetector
{
  public enum JetPlatform
  {
    Windows,
    Linux,
    MacOsX
  }
}

namespace JetBrains.Util
{
  public static class PlatformUtil
  {
    /// <summary>
    /// The operating system this process really runs on.
    /// </summary>
    public static JetPlatform RuntimePlatform { get; } =
      OperatingSystem.IsWindows() ? JetPlatform.Windows
      : OperatingSystem.IsMacOS() ? JetPlatform.MacOsX
      : JetPlatform.Linux;

    public static bool IsRunningUnderWindows => RuntimePlatform == JetPlatform.Windows;
  }

  public static class StringUtil
  {
    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
  }

  public class JetHashSet<T> : HashSet<T>
  {
  }

  public static class DictionaryEx
  {
    /// <summary>
    /// The value for the key, or default when the key is absent.
    /// </summary>
    public static TValue GetValueSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
      key != null && dictionary.TryGetValue(key, out var value) ? value : default;
  }

  public static class EnumerableEx
  {
    public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();

    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class => source.Where(item => item != null);
  }
}

namespace JetBrains.Util.Collections
{
  public static class EqualityComparer
  {
    public static IEqualityComparer<T> Create<T>(Func<T, T, bool> equals, Func<T, int> getHashCode) =>
      new DelegateComparer<T>(equals, getHashCode);

    private sealed class DelegateComparer<T> : IEqualityComparer<T>
    {
      private readonly Func<T, T, bool> myEquals;
      private readonly Func<T, int> myGetHashCode;

      public DelegateComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
      {
        myEquals = equals;
        myGetHashCode = getHashCode;
      }

      public bool Equals(T x, T y) => ReferenceEquals(x, y) || (x != null && y != null && myEquals(x, y));

      public int GetHashCode(T obj) => obj == null ? 0 : myGetHashCode(obj);
    }
  }
}

namespace JetBrains.Util.Special
{
  public static class SpecialEnumerableEx
  {
    private static readonly ILogger ourLog = Logger.GetLogger("JetBrains.Util.Special");

    /// <summary>
    /// The only element; with several, the first one after logging the formatted message; with none, the
    /// message is thrown.
    /// </summary>
    public static T SingleOrFirstErr<T>(this IEnumerable<T> source, string format, params object[] args)
    {
      var items = source.Take(2).ToList();
      if (items.Count == 0)
        throw new InvalidOperationException(string.Format(format, args));
      if (items.Count > 1)
        ourLog.Log(LoggingLevel.Error, "More than one element: " + string.Format(format, args));
      return items[0];
    }

    /// <summary>
    /// The items separated by commas, each quoted when it holds a space or a comma.
    /// </summary>
    public static string QuoteListIfNeeded<T>(this IEnumerable<T> source) =>
      string.Join(", ", source.Select(item =>
      {
        var text = item?.ToString() ?? "null";
        return text.IndexOfAny(new[] { ' ', ',' }) >= 0 ? "\"" + text + "\"" : text;
      }));
  }

  /// <summary>
  /// Marks "no parent" for a settings key.
  /// </summary>
  public sealed class Missing
  {
    private Missing()
    {
    }
  }
}

namespace JetBrains.Diagnostics
{
  public static class Assertion
  {
    public static void NotNull(object value, string name)
    {
      if (value == null)
        throw new ArgumentNullException(name, "Assertion failed: " + name + " is null.");
    }
  }
}

namespace JetBrains.Common.Util.Interop
{
  public static class OsHelpers
  {
    /// <summary>
    /// The name of the running operating system as shown to users.
    /// </summary>
    public static string GetOsDisplayName() => PlatformUtil.RuntimePlatform switch
    {
      JetPlatform.Windows => "Windows",
      JetPlatform.MacOsX => "macOS",
      _ => "Linux"
    };
  }
}
