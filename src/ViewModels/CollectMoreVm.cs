/*
 * Holds the optional extra-collection switches for a view to bind to. The constructor only stores
 * them, and the shown callers pass null for any option their model lacks.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.ViewModel;
using JetBrains.Common.SnapshotManagement;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class CollectMoreVm
  {
    public CollectMoreVm(IWriteableDataNotifier<bool> collectTplEvents, bool collectTplEventsEnabled, IWriteableDataNotifier<bool> collectDebugOutput)
    {
      CollectTPLEvents = collectTplEvents;
      CollectDebugOutput = collectDebugOutput;
      CollectTPLEventsEnabled = collectTplEventsEnabled;
    }

    /// <summary>
    /// Copied once at construction, so later changes to the source flag are not reflected here.
    /// </summary>
    public bool CollectTPLEventsEnabled { get; }

    public IWriteableDataNotifier<bool> CollectTPLEvents { get; }

    public IWriteableDataNotifier<bool> CollectDebugOutput { get; }
  }
}
