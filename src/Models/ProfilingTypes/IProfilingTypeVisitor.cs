/*
 * Visitor contracts over profiling types: one returns nothing, the other returns a result. Each
 * declares an overload for the base interface plus eleven concrete types. These cover .NET, Mono,
 * Unity and Unreal sampling, tracing, line-by-line and timeline profiling on Windows or Unix. C#
 * picks an overload from the argument's static type, so a call whose value is typed only as
 * IProfilingType reaches the base overload.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
    public interface IProfilingTypeVisitor
    {
        /// <summary>
        /// Fallback overload for values whose static type is only the base interface.
        /// </summary>
        public void Visit(IProfilingType profilingType);
        public void Visit(NetWinSamplingProfilingType profilingType);
        public void Visit(NetUnixSamplingProfilingType profilingType);
        public void Visit(NetWinTracingProfilingType profilingType);
        public void Visit(NetWinLineByLineProfilingType profilingType);
        public void Visit(NetUnixLineByLineProfilingType profilingType);
        public void Visit(NetWinTimelineProfilingType profilingType);
        public void Visit(UnrealWinTimelineProfilingType profilingType);
        public void Visit(NetUnixTimelineProfilingType profilingType);
        public void Visit(MonoWinTimelineProfilingType profilingType);
        public void Visit(UnityWinTimelineProfilingType profilingType);
        public void Visit(MonoUnixTimelineProfilingType profilingType);
    }

    /// <summary>
    /// The out modifier makes the result covariant, so a visitor returning string can be used where
    /// one returning object is expected.
    /// </summary>
    public interface IProfilingTypeVisitor<out TResult>
    {
        public TResult Visit(IProfilingType profilingType);
        public TResult Visit(NetWinSamplingProfilingType profilingType);
        public TResult Visit(NetUnixSamplingProfilingType profilingType);
        public TResult Visit(NetWinTracingProfilingType profilingType);
        public TResult Visit(NetWinLineByLineProfilingType profilingType);
        public TResult Visit(NetUnixLineByLineProfilingType profilingType);
        public TResult Visit(NetWinTimelineProfilingType profilingType);
        public TResult Visit(UnrealWinTimelineProfilingType profilingType);
        public TResult Visit(NetUnixTimelineProfilingType profilingType);
        public TResult Visit(MonoWinTimelineProfilingType profilingType);
        public TResult Visit(UnityWinTimelineProfilingType profilingType);
        public TResult Visit(MonoUnixTimelineProfilingType profilingType);
    }
}
