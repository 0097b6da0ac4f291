/*
 * A profiling type that carries the reason it is disabled.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
    public interface IDisabledProfilingType : IProfilingType
    {
        public string Reason { get; }
    }
}
