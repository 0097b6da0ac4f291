/*
 * Root interface for profiling types, reporting their ProfileType kind.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
    public interface IProfilingType
    {
        ProfileType Type { get; }
    }
}
