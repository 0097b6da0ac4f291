// Stand-in for the profiler's host model (the machine that runs the profiled program); the profiler cannot be had here.
using System;
using System.IO;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.Profiler.Host
{
  /// <summary>
  /// A machine that runs profiling sessions.
  /// </summary>
  public interface IHost
  {
    string Name { get; }
  }

  /// <summary>
  /// This machine.
  /// </summary>
  public class LocalHost : IHost
  {
    public const string LocalName = "Local";

    public string Name => LocalName;
  }

  public enum RuntimeType
  {
    Unknown,
    NetFramework,
    NetCore,
    Mono,
    MonoVM,
    Native
  }

  public class RuntimeInfo
  {
    public RuntimeType Type { get; set; }
  }

  public class TargetProcessInfo
  {
    public int Id { get; set; }
    public string Name { get; set; }
    public RuntimeInfo Runtime { get; set; } = new RuntimeInfo();
  }

  /// <summary>
  /// A running process to attach to instead of starting one.
  /// </summary>
  public interface IAttachProfileTarget : IProfileTarget
  {
    TargetProcessInfo ProcessInfo { get; }
  }
}

namespace JetBrains.Profiler.Windows.Argument
{
  [Flags]
  public enum ClrEngine
  {
    None = 0,
    ClrNet = 1,
    ClrNetCore = 2,
    Mono = 4
  }
}

namespace JetBrains.Profiler.Configuration.Options
{
  using JetBrains.Application.BuildScript.Application;
  using JetBrains.Util;

  /// <summary>
  /// Who starts and stops data collection: the user from the controller window, or the program
  /// through the profiler API (Manual).
  /// </summary>
  public enum ControlKind
  {
    Auto = 0,
    Manual = 1
  }

  public static class ModelStorageUtil
  {
    /// <summary>
    /// Where a product keeps a named model file of this host: &lt;host data&gt;/&lt;product&gt;/&lt;name&gt;.xml.
    /// </summary>
    public static FileSystemPath GetModelFilePath(HostInfo hostInfo, string product, string name)
    {
      return FileSystemPath.Parse(Path.Combine(hostInfo.LocalDataFolder, product, name + ".xml"));
    }
  }
}
