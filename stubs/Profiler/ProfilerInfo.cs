// Stand-in for the profiler's configuration info types (what to measure and how); the profiler cannot be had here.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Profiler.Configuration.Info
{
  /// <summary>
  /// How the profiler collects data: a performance (sampling, tracing, line-by-line) or a timeline run.
  /// </summary>
  public interface IInfo
  {
  }
}

namespace JetBrains.Profiler.Windows.Info
{
  using JetBrains.Profiler.Configuration.Info;

  public enum MeterKind
  {
    None = 0,
    CpuTime = 1,
    WallTime = 2,
    CpuTrackLoss = 3,
    ExecutionCount = 4,
    AllocatedBytes = 5,
    AllocationCount = 6,
    // Older spellings of the CPU-time meter kept for stored settings.
    Cpu = CpuTime,
    CPU = CpuTime
  }

  public enum MeasureType
  {
    Sampling = 0,
    Tracing = 1,
    SourceCode = 2,
    // Line-by-line runs are measured at source code level.
    LineByLine = SourceCode
  }

  /// <summary>
  /// The code the line-by-line profiler instruments: methods whose full name matches a filter.
  /// </summary>
  public class ScopeInfo
  {
  }

  /// <summary>
  /// Where the line-by-line profiler looks for symbol files.
  /// </summary>
  public class SymbolSearchInfo
  {
  }

  public class InjectInfo
  {
    public ScopeInfo Scope { get; set; }
    public SymbolSearchInfo SymbolSearch { get; set; }
  }

  public class PerformanceInfo : IInfo
  {
    public MeasureType MeasureType { get; set; }
    public MeterKind MeterKind { get; set; }
    public bool StartImmediately { get; set; }
    public bool UseStackWalkSyncOnWindows { get; set; }
    public bool PrecisionMode { get; set; }
    public bool EnableJitInlining { get; set; }
    public InjectInfo InjectInfo { get; set; }
  }

  public class TimelineInfo : IInfo
  {
    public string[] Providers { get; set; } = new string[0];
    public int SamplesPerSec { get; set; }
    public bool EnableSampleNativeAllocations { get; set; }
    public int SampleNativeAllocationsInKb { get; set; }
    public bool CollectUnreleasedNativeAllocations { get; set; }
    public bool ProfileNative { get; set; }
    public bool StartImmediately { get; set; }
  }

  /// <summary>
  /// Event providers a timeline run subscribes to, chosen from the collection options.
  /// </summary>
  public static class TimelineProviders
  {
    public const string Kernel = "Kernel";
    public const string NativeAllocations = "NativeAllocations";
    public const string DebugOutput = "DebugOutput";
    public const string Tpl = "TPL";
    public const string DotNetRuntime = "DotNetRuntime";
    public const string DotNetRundown = "DotNetRundown";
    public const string EventPipe = "EventPipe";

    public static string[] GetProvidersForWindows(bool collectNativeAllocations, bool enableDebugOutput, bool enableTpl,
      bool enableDotNetRuntimeAndRundown)
    {
      var providers = new List<string> { Kernel };
      if (collectNativeAllocations) providers.Add(NativeAllocations);
      if (enableDebugOutput) providers.Add(DebugOutput);
      if (enableTpl) providers.Add(Tpl);
      if (enableDotNetRuntimeAndRundown) providers.AddRange(new[] { DotNetRuntime, DotNetRundown });
      return providers.ToArray();
    }

    // Unix has no kernel or native-allocation providers; the runtime events come over EventPipe.
    public static string[] GetProvidersForUnix(bool enableTpl)
    {
      return new[] { EventPipe, DotNetRuntime }.Concat(enableTpl ? new[] { Tpl } : new string[0]).ToArray();
    }
  }

  /// <summary>
  /// Something the profiler can run: an executable started with arguments in a folder.
  /// </summary>
  public interface IProfileTarget
  {
    string ExecutablePath { get; }
    string Arguments { get; }
    string WorkingDirectory { get; }
  }

  /// <summary>
  /// A target read back from a stored configuration; Kind names the kind of target it was made from.
  /// </summary>
  public class ProfileTarget : IProfileTarget
  {
    public string Kind { get; set; }
    public string ExecutablePath { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
  }
}
