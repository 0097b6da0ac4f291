// Stand-in for the profiler's session configuration and its XML form; the profiler cannot be had here.
using System;
using System.Linq;
using System.Xml;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.Profiler.Configuration
{
  /// <summary>
  /// Turns a stored host element back into a host.
  /// </summary>
  public interface IHostXmlResurrector
  {
    IHost Resurrect(XmlElement hostElement);
  }

  /// <summary>
  /// Only this machine can be had here, so every stored host comes back as the local one.
  /// </summary>
  public class HostXmlResurrector : IHostXmlResurrector
  {
    public IHost Resurrect(XmlElement hostElement) => new LocalHost();
  }

  /// <summary>
  /// One profiling run: what to profile, how, and on which host.
  /// </summary>
  public class ProfileConfiguration
  {
    public IProfileTarget Target { get; set; }
    public IInfo Info { get; set; }
    public IHost Host { get; set; }
    // Set for timeline runs that only monitor counters.
    public bool Monitoring { get; set; }

    public bool IsMonitoringConfiguration() => Monitoring && Info is TimelineInfo;

    public void WriteToXml(XmlElement element)
    {
      var doc = element.OwnerDocument;
      element.SetAttribute("Monitoring", Monitoring.ToString());
      var host = doc.CreateElement("Host");
      host.SetAttribute("Name", Host?.Name ?? LocalHost.LocalName);
      element.AppendChild(host);
      if (Target != null)
      {
        var target = doc.CreateElement("Target");
        target.SetAttribute("Kind", (Target as ProfileTarget)?.Kind ?? Target.GetType().Name);
        target.SetAttribute("ExecutablePath", Target.ExecutablePath ?? "");
        target.SetAttribute("Arguments", Target.Arguments ?? "");
        target.SetAttribute("WorkingDirectory", Target.WorkingDirectory ?? "");
        element.AppendChild(target);
      }
      if (Info != null)
      {
        var info = doc.CreateElement("Info");
        info.SetAttribute("Type", Info.GetType().Name);
        // Plain values only; nested line-by-line settings are not kept.
        foreach (var property in Info.GetType().GetProperties().Where(p => p.CanWrite))
        {
          var value = property.GetValue(Info);
          if (value is string[] items) info.SetAttribute(property.Name, string.Join(";", items));
          else if (value is Enum || value is bool || value is int) info.SetAttribute(property.Name, value.ToString());
        }
        element.AppendChild(info);
      }
    }

    public void ReadFromXml(IHostXmlResurrector hostXmlResurrector, XmlElement element)
    {
      if (element == null) throw new ArgumentNullException(nameof(element));
      Monitoring = element.GetAttribute("Monitoring") == bool.TrueString;
      if (element["Host"] is XmlElement host)
        Host = hostXmlResurrector.Resurrect(host);
      if (element["Target"] is XmlElement target)
        Target = new ProfileTarget
        {
          Kind = target.GetAttribute("Kind"),
          ExecutablePath = target.GetAttribute("ExecutablePath"),
          Arguments = target.GetAttribute("Arguments"),
          WorkingDirectory = target.GetAttribute("WorkingDirectory")
        };
      if (element["Info"] is XmlElement info)
      {
        IInfo result = info.GetAttribute("Type") == nameof(TimelineInfo) ? new TimelineInfo() : new PerformanceInfo();
        foreach (var property in result.GetType().GetProperties().Where(p => p.CanWrite && info.HasAttribute(p.Name)))
        {
          var text = info.GetAttribute(property.Name);
          var type = property.PropertyType;
          if (type == typeof(string[])) property.SetValue(result, text.Split(';', StringSplitOptions.RemoveEmptyEntries));
          else if (type.IsEnum) property.SetValue(result, Enum.Parse(type, text));
          else if (type == typeof(bool)) property.SetValue(result, bool.Parse(text));
          else if (type == typeof(int)) property.SetValue(result, int.Parse(text));
        }
        Info = result;
      }
    }
  }
}

namespace JetBrains.Profiler.Launcher
{
  using JetBrains.Profiler.Configuration;

  /// <summary>
  /// Starts a profiling run for a configuration.
  /// </summary>
  public interface IProfilingLauncher
  {
    void Profile(ProfileConfiguration configuration);
  }
}
