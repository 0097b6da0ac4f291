// Stand-in for the profiler home host's common pipe helpers (the host cannot be had here).
using System;
using System.Collections;
using System.ComponentModel;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Validation;

namespace JetBrains.Profiler.Home.Presentation.Common
{
  public static class ValidatableEx
  {
    /// <summary>
    /// A writeable notifier whose writes go to the setter and which reports, as data errors, the
    /// controller's message for the given name.
    /// </summary>
    public static IWriteableDataNotifier<T> PublishValidatable<T>(this IDataProvider<T> source, string name,
      IValidationController validationController, Action<T> setter)
    {
      return new ValidatableDataNotifier<T>(source, setter, validationController.GetError(name));
    }

    private class ValidatableDataNotifier<T> : DataNotifier<T>, INotifyDataErrorInfo
    {
      private readonly IDataProvider<string> myError;

      public ValidatableDataNotifier(IDataProvider<T> source, Action<T> setter, IDataProvider<string> error)
        : base(source, setter, Lifetime.Eternal)
      {
        myError = error;
        error.AdviseChange(Lifetime.Eternal, () => ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Value))));
      }

      public bool HasErrors => myError.Value != null;

      public IEnumerable GetErrors(string propertyName) => HasErrors ? new[] { myError.Value } : new string[0];

      public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
    }
  }
}
