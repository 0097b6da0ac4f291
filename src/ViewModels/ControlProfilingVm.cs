/*
 * Pairs two writable flags, API mode and manual mode, for a view to bind to; the constructor
 * stores them without linking or checking them.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class ControlProfilingVm
  {
    public ControlProfilingVm(IWriteableDataNotifier<bool> isApiMode, IWriteableDataNotifier<bool> isManualMode)
    {
      IsManualMode = isManualMode;
      IsApiMode = isApiMode;
    }

    public IWriteableDataNotifier<bool> IsManualMode { get; }

    public IWriteableDataNotifier<bool> IsApiMode { get; }
  }
}
