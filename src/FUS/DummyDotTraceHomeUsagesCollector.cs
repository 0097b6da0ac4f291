/*
 * No-op implementation of IDotTraceHomeUsagesCollector registered as a shell-local component; both
 * methods ignore their arguments and return at once.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;

namespace JetBrains.dotTrace.Home.Presentation.FUS
{
  [ShellComponent(Instantiation.ShellLocal)]
  public class DummyDotTraceHomeUsagesCollector : IDotTraceHomeUsagesCollector
  {
    public void SetAutoDeleteSnapshotByTimeChanged(bool value)
    {
    }

    public void SetAutoDeleteSnapshotTimeChanged(int daysCount)
    {
    }
  }
}
