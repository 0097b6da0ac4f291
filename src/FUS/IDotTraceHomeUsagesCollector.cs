/*
 * Receives changes to the snapshot auto-delete switch and its day count.
 */
namespace JetBrains.dotTrace.Home.Presentation.FUS
{
    public interface IDotTraceHomeUsagesCollector
    {
        void SetAutoDeleteSnapshotByTimeChanged(bool value);
        void SetAutoDeleteSnapshotTimeChanged(int daysCount);
    }
}
