// Stand-in for the profiler home host's profiling templates: saved kinds of target to start (the host cannot be had here).
using System;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.Profiler.Home.Presentation.Models
{
  /// <summary>
  /// A saved target of some kind: what to start, under an id of its own.
  /// </summary>
  public interface IProfilingTemplate : IProfileTarget
  {
    Guid Id { get; }
  }
}

namespace JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates
{
  /// <summary>
  /// Two templates are equal when they are of one kind and start the same thing; the id does not count.
  /// </summary>
  public abstract class ProfilingTemplateBase : IProfilingTemplate
  {
    protected ProfilingTemplateBase(string kind)
    {
      Kind = kind;
    }

    public Guid Id { get; set; } = Guid.NewGuid();

    /// <summary>
    /// The kind of target, the same for every template of one class.
    /// </summary>
    public string Kind { get; }
    public string ExecutablePath { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }

    public override bool Equals(object obj) =>
      obj is ProfilingTemplateBase other && other.GetType() == GetType() && other.ExecutablePath == ExecutablePath &&
      other.Arguments == Arguments && other.WorkingDirectory == WorkingDirectory;

    public override int GetHashCode() => HashCode.Combine(GetType(), ExecutablePath, Arguments, WorkingDirectory);

    public override string ToString() => $"{Kind}: {ExecutablePath} {Arguments}".TrimEnd();
  }

  public class StandaloneProfilingTemplate : ProfilingTemplateBase
  {
    public StandaloneProfilingTemplate() : base("Standalone") { }
  }

  public class CoreClrProfilingTemplate : ProfilingTemplateBase
  {
    public CoreClrProfilingTemplate() : base(".NET Core") { }
  }

  public class IisProfilingTemplate : ProfilingTemplateBase
  {
    public IisProfilingTemplate() : base("IIS") { }
  }

  public class IisExpressProfilingTemplate : ProfilingTemplateBase
  {
    public IisExpressProfilingTemplate() : base("IIS Express") { }
  }

  public class WindowsServiceProfilingTemplate : ProfilingTemplateBase
  {
    public WindowsServiceProfilingTemplate() : base("Windows Service") { }
  }

  public class WcfHostProfilingTemplate : ProfilingTemplateBase
  {
    public WcfHostProfilingTemplate() : base("WCF Host") { }
  }

  public class WinRtProfilingTemplate : ProfilingTemplateBase
  {
    public WinRtProfilingTemplate() : base("WinRT") { }
  }

  public class NetProcessProfilingTemplate : ProfilingTemplateBase
  {
    public NetProcessProfilingTemplate() : base(".NET Process") { }
  }

  public class MonoProfilingTemplate : ProfilingTemplateBase
  {
    public MonoProfilingTemplate() : base("Mono") { }
  }

  public class UnityProfilingTemplate : ProfilingTemplateBase
  {
    public UnityProfilingTemplate() : base("Unity") { }
  }

  public class UnrealProfilingTemplate : ProfilingTemplateBase
  {
    public UnrealProfilingTemplate() : base("Unreal Engine") { }
  }

  public class MauiWindowsProfilingTemplate : ProfilingTemplateBase
  {
    public MauiWindowsProfilingTemplate() : base("MAUI Windows") { }
  }

  public class MauiMacosProfilingTemplate : ProfilingTemplateBase
  {
    public MauiMacosProfilingTemplate() : base("MAUI macOS") { }
  }
}

namespace JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates.Converters
{
  using System.Linq;
  using JetBrains.Profiler.Configuration;
  using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;

  /// <summary>
  /// Makes a template from a stored configuration whose target was started from a known kind of template.
  /// </summary>
  public class ProfilingTemplateFromProfileConfigurationConverter
  {
    private static readonly Func<ProfilingTemplateBase>[] ourFactories =
    {
      () => new StandaloneProfilingTemplate(), () => new CoreClrProfilingTemplate(), () => new IisProfilingTemplate(),
      () => new IisExpressProfilingTemplate(), () => new WindowsServiceProfilingTemplate(), () => new WcfHostProfilingTemplate(),
      () => new WinRtProfilingTemplate(), () => new NetProcessProfilingTemplate(), () => new MonoProfilingTemplate(),
      () => new UnityProfilingTemplate(), () => new UnrealProfilingTemplate(), () => new MauiWindowsProfilingTemplate(),
      () => new MauiMacosProfilingTemplate()
    };

    /// <summary>
    /// Null when the configuration has no target to start or one of an unknown kind (e.g. an attach).
    /// </summary>
    public IProfilingTemplate Convert(ProfileConfiguration configuration)
    {
      var target = configuration?.Target;
      if (target == null || string.IsNullOrEmpty(target.ExecutablePath))
        return null;

      var kind = (target as ProfileTarget)?.Kind ?? target.GetType().Name;
      var template = ourFactories.Select(create => create()).FirstOrDefault(t => t.GetType().Name == kind || t.Kind == kind);
      if (template == null)
        return null;

      template.ExecutablePath = target.ExecutablePath;
      template.Arguments = target.Arguments;
      template.WorkingDirectory = target.WorkingDirectory;
      return template;
    }
  }
}
