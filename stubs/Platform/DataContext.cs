// Stand-in for the application platform's data context (the platform cannot be had here): typed data
// constants and the rules that give their values to actions run from a view.
using System;
using System.Collections.Generic;

namespace JetBrains.Application.DataContext
{
  /// <summary>
  /// A typed key of a piece of data in a data context.
  /// </summary>
  public sealed class DataConstant<T>
  {
    public DataConstant(string id)
    {
      Id = id ?? throw new ArgumentNullException(nameof(id));
    }

    public string Id { get; }

    public override string ToString() => Id;
  }

  /// <summary>
  /// The values a view gives to data constants; a later rule for a constant replaces an earlier one.
  /// </summary>
  public class DataRules
  {
    private readonly Dictionary<string, (string ruleName, object value)> myRules = new Dictionary<string, (string, object)>();

    public void AddRule<T>(string ruleName, DataConstant<T> constant, T value)
    {
      if (constant == null)
        throw new ArgumentNullException(nameof(constant));
      myRules[constant.Id] = (ruleName, value);
    }

    public bool TryGetData<T>(DataConstant<T> constant, out T value)
    {
      if (myRules.TryGetValue(constant.Id, out var rule) && rule.value is T typed)
      {
        value = typed;
        return true;
      }
      value = default;
      return false;
    }
  }
}
