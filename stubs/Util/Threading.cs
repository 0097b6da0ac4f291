// Stand-in for the application's threading service (the platform cannot be had here): the main thread is the
// one that created it and pumps the data-pipe queue.
using System;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public interface IThreading
  {
    /// <summary>
    /// Runs the action on the main thread: at once when called there, else queued; skipped once the lifetime ends.
    /// </summary>
    void ExecuteOrQueue(Lifetime lifetime, string name, Action action);
  }

  public class MainThreadThreading : IThreading
  {
    private readonly int myMainThreadId = System.Environment.CurrentManagedThreadId;

    private bool IsMainThread => System.Environment.CurrentManagedThreadId == myMainThreadId;

    public void ExecuteOrQueue(Lifetime lifetime, string name, Action action)
    {
      if (IsMainThread)
      {
        if (lifetime.IsAlive)
          action();
        return;
      }
      DataPipeDispatcher.Post(() =>
      {
        if (lifetime.IsAlive)
          action();
      });
    }
  }
}
