/*
 * Computes a result per concrete profiling type. The public Visit takes any IProfilingType and
 * dispatches to the abstract overload for its runtime type, and subclasses implement one overload
 * per type. Adding a profiling type means adding an overload here and implementing it in every
 * subclass.
 */
using System;
using JetBrains.Annotations;
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public abstract class ProfilingTypeVisitorBase<TResult> : IProfilingTypeVisitor<TResult> {
#pragma warning disable CS1720
    public TResult Visit([NotNull] IProfilingType profilingType) {
      if (profilingType == null) {
        throw new ArgumentNullException(nameof(profilingType));
      }
      // The dynamic cast moves overload resolution to run time, against the actual type, and picks
      // the most specific match. For example, a UnityWinTimelineProfilingType goes to its own
      // overload, not to the MonoWinTimelineProfilingType one it derives from.
      return Visit((dynamic) profilingType);
    }
#pragma warning restore CS1720

    public abstract TResult Visit(DisabledProfilingType profilingType);
    public abstract TResult Visit(NetWinSamplingProfilingType profilingType);
    public abstract TResult Visit(NetUnixSamplingProfilingType profilingType);
    public abstract TResult Visit(NetWinTracingProfilingType profilingType);
    public abstract TResult Visit(NetUnixTracingProfilingType profilingType);
    public abstract TResult Visit(NetWinLineByLineProfilingType profilingType);
    public abstract TResult Visit(NetUnixLineByLineProfilingType profilingType);
    public abstract TResult Visit(NetWinTimelineProfilingType profilingType);
    public abstract TResult Visit(UnrealWinTimelineProfilingType profilingType);
    public abstract TResult Visit(NetUnixTimelineProfilingType profilingType);
    public abstract TResult Visit(MonoWinTimelineProfilingType profilingType);
    public abstract TResult Visit(UnityWinTimelineProfilingType profilingType);
    public abstract TResult Visit(MonoUnixTimelineProfilingType profilingType);
  }
}
