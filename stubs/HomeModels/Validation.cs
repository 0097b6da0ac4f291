// Stand-in for the profiler home host's validation: named rules, their messages and snapshot validation (the host cannot be had here).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.Profiler.Home.Presentation.Validation
{
  public interface IValidationController
  {
    /// <summary>
    /// Messages of the rules that currently fail.
    /// </summary>
    IDataProvider<IReadOnlyList<string>> Errors { get; }

    IDataProvider<string> GetError(string name);

    bool Validate();
  }

  public interface IProfilingOptionsValidationController : IValidationController
  {
  }

  /// <summary>
  /// Holds rules, each a provider of an error message (null or empty when the rule passes),
  /// registered under the name of the value they check.
  /// </summary>
  public class ValidationController : IValidationController
  {
    private readonly Lifetime myLifetime;
    private readonly List<KeyValuePair<string, IDataProvider<string>>> myRules = new List<KeyValuePair<string, IDataProvider<string>>>();
    private readonly IDataController<IReadOnlyList<string>> myErrors = DataProviders.Create<IReadOnlyList<string>>(new string[0]);

    public ValidationController(Lifetime lifetime)
    {
      myLifetime = lifetime;
    }

    /// <summary>
    /// Fired at the start of each Validate, so rules can refresh what they check.
    /// </summary>
    public IDataSignal ValidateSignal { get; } = DataProviders.CreateSignal();

    public IDataProvider<IReadOnlyList<string>> Errors => myErrors;

    public void RegisterDataControllerRule(string name, IDataProvider<string> rule)
    {
      myRules.Add(new KeyValuePair<string, IDataProvider<string>>(name, rule));
      rule.AdviseChange(myLifetime, Refresh);
      Refresh();
    }

    /// <summary>
    /// The first failing message among the rules of that name.
    /// </summary>
    public IDataProvider<string> GetError(string name)
    {
      var rules = myRules.Where(rule => rule.Key == name).Select(rule => rule.Value).ToArray();
      return new ComputedDataProvider<string>(() => rules.Select(rule => rule.Value).FirstOrDefault(message => !string.IsNullOrEmpty(message)),
        rules.Cast<IDataSource>().ToArray());
    }

    public bool Validate()
    {
      ValidateSignal.Fire();
      Refresh();
      return myErrors.Value.Count == 0;
    }

    /// <summary>
    /// Empty text is "not specified", then an invalid path, then a parent folder that does not exist.
    /// </summary>
    public void ExistingParentDirectoryPathValidation(string name, IDataProvider<string> path,
      string invalidPathMessage, string parentCheck, string createDirectoryMessage)
    {
      RegisterDataControllerRule(name, path.Transform(text =>
      {
        if (string.IsNullOrWhiteSpace(text))
          return createDirectoryMessage;
        if (text.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathFullyQualified(text))
          return invalidPathMessage;
        var parent = Path.GetDirectoryName(Path.GetFullPath(text).TrimEnd(Path.DirectorySeparatorChar));
        return parent == null || Directory.Exists(parent) ? null : parentCheck;
      }));
    }

    private void Refresh()
    {
      myErrors.Value = myRules.Select(rule => rule.Value.Value).Where(message => !string.IsNullOrEmpty(message)).ToArray();
    }
  }

  /// <summary>
  /// Builds the validation of one snapshot row.
  /// </summary>
  public interface ISnapshotValidationFactory
  {
    SnapshotValidation CreateValidationForSnapshot(Lifetime lifetime, ISnapshotModel snapshot);
  }

  /// <summary>
  /// A snapshot row's validation and which of its buttons show.
  /// </summary>
  public class SnapshotValidation
  {
    public SnapshotValidation(ValidationController validationController, ValidationController snapshotValidationController,
      IDataProvider<bool> showAnalyzeButton, IDataProvider<bool> showOpenButton, IDataProvider<bool> showTimelineButtons,
      IDataProvider<bool> showCloseButton, IDataProvider<bool> allowClose)
    {
      ValidationController = validationController;
      SnapshotValidationController = snapshotValidationController;
      ShowAnalyzeButton = showAnalyzeButton;
      ShowOpenButton = showOpenButton;
      ShowTimelineButtons = showTimelineButtons;
      ShowCloseButton = showCloseButton;
      AllowClose = allowClose;
    }

    public ValidationController ValidationController { get; }
    public ValidationController SnapshotValidationController { get; }
    public IDataProvider<bool> ShowAnalyzeButton { get; }
    public IDataProvider<bool> ShowOpenButton { get; }
    public IDataProvider<bool> ShowTimelineButtons { get; }
    public IDataProvider<bool> ShowCloseButton { get; }
    public IDataProvider<bool> AllowClose { get; }
  }
}
