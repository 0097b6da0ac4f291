/*
 * Gives the file system path of the snapshot index file.
 */
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.Lite
{
    public interface IDotTraceLiteRecentSnapshotFacade
    {
        FileSystemPath SnapshotIndexFilePath { get; }
    }
}
