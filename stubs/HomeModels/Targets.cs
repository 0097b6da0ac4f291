// Stand-in for the profiler home host's target selection: the saved templates and the chosen target (the host cannot be had here).
using System;
using System.Collections.Generic;
using DynamicData;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.Profiler.Home.Presentation.Models
{
  /// <summary>
  /// Kinds of template a platform offers.
  /// </summary>
  public interface IProfilingConfiguration
  {
    IEnumerable<Type> AllProfilingTemplatesTypes { get; }
  }

  /// <summary>
  /// The saved templates the target list shows.
  /// </summary>
  public interface ITargetSelectorModel
  {
    IDataProvider<IObservableCache<IProfilingTemplate, Guid>> ProfilingTemplates { get; }

    /// <summary>
    /// Without flush the template waits for the next Flush, so a batch lands at once.
    /// </summary>
    void AddProfilingTemplate(IProfilingTemplate template, bool flush);

    void Flush();
  }

  public class TargetSelectorModel : ITargetSelectorModel
  {
    private readonly SourceCache<IProfilingTemplate, Guid> myTemplates = new SourceCache<IProfilingTemplate, Guid>(template => template.Id);
    private readonly List<IProfilingTemplate> myPending = new List<IProfilingTemplate>();

    public TargetSelectorModel()
    {
      ProfilingTemplates = DataProviders.CreateConst<IObservableCache<IProfilingTemplate, Guid>>(myTemplates);
    }

    public IDataProvider<IObservableCache<IProfilingTemplate, Guid>> ProfilingTemplates { get; }

    public void AddProfilingTemplate(IProfilingTemplate template, bool flush)
    {
      if (template == null) throw new ArgumentNullException(nameof(template));
      lock (myPending)
        myPending.Add(template);
      if (flush)
        Flush();
    }

    public void Flush()
    {
      IProfilingTemplate[] pending;
      lock (myPending)
      {
        pending = myPending.ToArray();
        myPending.Clear();
      }
      myTemplates.AddOrUpdate(pending);
    }
  }

  /// <summary>
  /// Whether the running-process list may turn a process into a new template.
  /// </summary>
  public interface IRunningProcessCommand
  {
    IDataProvider<bool> CreateTemplateSupported { get; }
  }

  public interface IRunningProcessesModeController
  {
    IDataProvider<bool> ForceShowNativeProcesses { get; }
  }
}

namespace JetBrains.Profiler.Home.Presentation.Services
{
  using JetBrains.Profiler.Home.Presentation.Models;

  /// <summary>
  /// The chosen target: a template to start or a running process to attach to.
  /// </summary>
  public class ProfileTargetSelector
  {
    private readonly IDataController<IProfileTarget> myTarget = DataProviders.Create<IProfileTarget>(null);

    public ProfileTargetSelector()
    {
      SelectedTemplate = myTarget.Transform(target => target as IProfilingTemplate);
    }

    public IDataProvider<IProfileTarget> SelectedProfileTarget => myTarget;

    /// <summary>
    /// Null while a running process is chosen.
    /// </summary>
    public IDataProvider<IProfilingTemplate> SelectedTemplate { get; }

    public void Select(IProfileTarget target) => myTarget.Value = target;
  }
}
