/*
 * Keys by which snapshots can be sorted; LastAccessDate is the zero default.
 */
using JetBrains.Annotations;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
    public enum SnapshotSortKey
    {
        LastAccessDate,
        Name,
        ProfilingType,
        Duration,
        CreatedDate,
        Size
    }
}
