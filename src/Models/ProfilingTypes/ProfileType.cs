/*
 * Profiling kinds; Sampling is the zero default value.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes
{
    public enum ProfileType
    {
        Sampling,
        Tracing,
        LineByLine,
        Timeline,
        Monitoring,
    }
}
