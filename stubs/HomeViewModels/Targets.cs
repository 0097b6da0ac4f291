// Stand-in for the profiler home host's target lists: saved templates and running processes to attach to
// (the host cannot be had here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Interface.Models;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Argument;

namespace JetBrains.Profiler.Home.Presentation.ViewModels
{
  /// <summary>
  /// The saved templates the mode's filter allows; choosing one makes it the profiling target.
  /// </summary>
  public class ProfilingTemplatesListVm : IViewModel
  {
    public ProfilingTemplatesListVm(Lifetime lifetime, ITargetSelectorModel model, ProfileTargetSelector selector,
      IProfilingTemplateFilterContainer filter)
    {
      if (model == null) throw new ArgumentNullException(nameof(model));
      if (selector == null) throw new ArgumentNullException(nameof(selector));
      if (filter == null) throw new ArgumentNullException(nameof(filter));

      // Follows the template cache: each cache is watched until it is replaced.
      var all = DataProviders.Create<IReadOnlyList<IProfilingTemplate>>(new IProfilingTemplate[0]);
      LifetimeDefinition watch = null;
      model.ProfilingTemplates.Subscribe(lifetime, cache =>
      {
        watch?.Terminate();
        watch = new LifetimeDefinition(lifetime);
        if (cache == null)
        {
          all.Value = new IProfilingTemplate[0];
          return;
        }
        var subscription = cache.Connect().Subscribe(_ => all.Value = cache.Items.ToList());
        watch.OnTermination(subscription.Dispose);
        all.Value = cache.Items.ToList();
      });

      Templates = all.Combine(filter.Provider, (templates, allowed) =>
        (IReadOnlyList<IProfilingTemplate>) templates.Where(t => allowed == null || allowed.IsAllowed(t.GetType())).ToList()).Publish();
      SelectedTemplate = selector.SelectedTemplate.PublishWriteable(selector.Select);
    }

    public IDataNotifier<IReadOnlyList<IProfilingTemplate>> Templates { get; }
    public IWriteableDataNotifier<IProfilingTemplate> SelectedTemplate { get; }
  }

  /// <summary>
  /// A running process the profiler can attach to.
  /// </summary>
  public class RunningProcessTarget : IAttachProfileTarget
  {
    public RunningProcessTarget(TargetProcessInfo processInfo, string executablePath)
    {
      ProcessInfo = processInfo ?? throw new ArgumentNullException(nameof(processInfo));
      ExecutablePath = executablePath;
    }

    public TargetProcessInfo ProcessInfo { get; }
    public string ExecutablePath { get; }
    public string Arguments => null;
    public string WorkingDirectory => null;

    public override string ToString() => $"{ProcessInfo.Name} ({ProcessInfo.Id}, {ProcessInfo.Runtime.Type})";
  }

  /// <summary>
  /// The processes running now whose runtime the product supports (native ones when asked or forced
  /// by the mode); choosing one makes it the profiling target.
  /// </summary>
  public class RunningProcessesListVm : IViewModel
  {
    private readonly IDataController<IReadOnlyList<RunningProcessTarget>> myAll =
      DataProviders.Create<IReadOnlyList<RunningProcessTarget>>(new RunningProcessTarget[0]);
    private readonly IDataController<bool> myShowNative = DataProviders.Create(false);

    public RunningProcessesListVm(ProfileTargetSelector selector, ISupportedRuntimes supportedRuntimes,
      IRunningProcessesModeController modeController, IRunningProcessCommand runningProcessCommand)
    {
      if (selector == null) throw new ArgumentNullException(nameof(selector));
      if (supportedRuntimes == null) throw new ArgumentNullException(nameof(supportedRuntimes));
      if (modeController == null) throw new ArgumentNullException(nameof(modeController));
      if (runningProcessCommand == null) throw new ArgumentNullException(nameof(runningProcessCommand));

      ShowNativeProcesses = myShowNative.PublishWriteable();
      CreateTemplateSupported = runningProcessCommand.CreateTemplateSupported.Publish();
      var showNative = myShowNative.Combine(modeController.ForceShowNativeProcesses, (asked, forced) => asked || forced);
      Processes = myAll.Combine(showNative, (all, native) => (IReadOnlyList<RunningProcessTarget>) all
        .Where(p => p.ProcessInfo.Runtime.Type == RuntimeType.Native
          ? native
          : (supportedRuntimes.GetSupportedRuntimes() & ToEngine(p.ProcessInfo.Runtime.Type)) != 0)
        .ToList()).Publish();
      SelectedProcess = selector.SelectedProfileTarget.Transform(target => target as RunningProcessTarget)
        .PublishWriteable(selector.Select);
      Refresh();
    }

    public IDataNotifier<IReadOnlyList<RunningProcessTarget>> Processes { get; }
    public IWriteableDataNotifier<RunningProcessTarget> SelectedProcess { get; }
    public IWriteableDataNotifier<bool> ShowNativeProcesses { get; }
    public IDataNotifier<bool> CreateTemplateSupported { get; }

    /// <summary>
    /// Reads the running processes again.
    /// </summary>
    public void Refresh()
    {
      var list = new List<RunningProcessTarget>();
      foreach (var process in Process.GetProcesses())
      {
        using (process)
        {
          try
          {
            var info = new TargetProcessInfo { Id = process.Id, Name = process.ProcessName };
            info.Runtime.Type = DetectRuntime(process.Id);
            list.Add(new RunningProcessTarget(info, TryGetPath(process)));
          }
          catch (InvalidOperationException)
          {
            // The process has exited meanwhile.
          }
        }
      }
      myAll.Value = list.OrderBy(p => p.ProcessInfo.Name, StringComparer.OrdinalIgnoreCase).ToList();
    }

    private static ClrEngine ToEngine(RuntimeType type) => type switch
    {
      RuntimeType.NetFramework => ClrEngine.ClrNet,
      RuntimeType.NetCore => ClrEngine.ClrNetCore,
      RuntimeType.Mono or RuntimeType.MonoVM => ClrEngine.Mono,
      _ => ClrEngine.None
    };

    /// <summary>
    /// The runtime by the libraries the process has loaded; Unknown when they cannot be read.
    /// </summary>
    private static RuntimeType DetectRuntime(int processId)
    {
      string modules;
      try
      {
        modules = File.Exists($"/proc/{processId}/maps")
          ? File.ReadAllText($"/proc/{processId}/maps")
          : string.Join("\n", Process.GetProcessById(processId).Modules.Cast<ProcessModule>().Select(m => m.ModuleName));
      }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException ||
                                e is ArgumentException || e is System.ComponentModel.Win32Exception)
      {
        return RuntimeType.Unknown;
      }
      modules = modules.ToLowerInvariant();
      if (modules.Contains("coreclr"))
        return RuntimeType.NetCore;
      if (modules.Contains("libmono") || modules.Contains("mono-2.0"))
        return RuntimeType.Mono;
      if (modules.Contains("clr.dll") || modules.Contains("mscorwks.dll"))
        return RuntimeType.NetFramework;
      return RuntimeType.Native;
    }

    private static string TryGetPath(Process process)
    {
      try
      {
        return process.MainModule?.FileName;
      }
      catch (Exception e) when (e is System.ComponentModel.Win32Exception || e is InvalidOperationException || e is NotSupportedException)
      {
        return null;
      }
    }
  }
}
