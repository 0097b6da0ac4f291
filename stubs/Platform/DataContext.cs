// Stand-in for the application platform's data context (the platform cannot be had here): typed data
// constants and the rules that give their values to actions run from a view.
using System;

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
  /// The values a view gives to data constants; nothing here reads them back, so a rule is not kept.
  /// </summary>
  public class DataRules
  {
    public void AddRule<T>(string ruleName, DataConstant<T> constant, T value)
    {
    }
  }
}
