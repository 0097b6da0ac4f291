using System;
using System.IO;
using BeatyBit.Armature.Core;
using JetBrains.Lifetimes;

// The data pipes share one main-thread queue, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  /// <summary>
  /// The home screen as the example host builds it (host stand-ins, then the module's registrations), over a fresh
  /// data folder.
  /// </summary>
  public sealed class Home : IDisposable
  {
    private readonly LifetimeDefinition myLifetime = new LifetimeDefinition();

    public Home(string folder = null)
    {
      Folder = folder ?? Path.Combine(Path.GetTempPath(), "home-tests-" + Guid.NewGuid().ToString("N"));
      Builder = Example.Program.CreateBuilder(myLifetime.Lifetime, Folder);
    }

    public string Folder { get; }
    public Builder Builder { get; }

    public T Get<T>() => Builder.Build<T>();

    public void Dispose() => myLifetime.Terminate();
  }
}
