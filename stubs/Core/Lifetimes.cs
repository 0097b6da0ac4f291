// Stand-in for the lifetimes library: nested lifetimes that run their termination actions once, in reverse order.
using System;
using System.Collections.Generic;

namespace JetBrains.Lifetimes
{
  public class LifetimeDefinition : IDisposable
  {
    private readonly List<Action> myActions = new List<Action>();
    private readonly bool myIsEternal;

    public LifetimeDefinition()
    {
    }

    public LifetimeDefinition(Lifetime parent)
    {
      parent.OnTermination(Terminate);
    }

    private LifetimeDefinition(bool isEternal)
    {
      myIsEternal = isEternal;
    }

    internal static readonly LifetimeDefinition ourEternal = new LifetimeDefinition(true);

    public Lifetime Lifetime => new Lifetime(this);

    public bool IsAlive { get; private set; } = true;

    public void OnTermination(Action action)
    {
      if (myIsEternal)
        return;
      if (!IsAlive)
      {
        action();
        return;
      }
      lock (myActions)
        myActions.Add(action);
    }

    public void Terminate()
    {
      if (myIsEternal || !IsAlive)
        return;
      IsAlive = false;
      Action[] actions;
      lock (myActions)
      {
        actions = myActions.ToArray();
        myActions.Clear();
      }
      for (var i = actions.Length - 1; i >= 0; i--)
        actions[i]();
    }

    public void Dispose() => Terminate();
  }

  /// <summary>
  /// A view of a LifetimeDefinition; the default value behaves as Eternal.
  /// </summary>
  public readonly struct Lifetime
  {
    private readonly LifetimeDefinition myDefinition;

    internal Lifetime(LifetimeDefinition definition)
    {
      myDefinition = definition;
    }

    public static Lifetime Eternal => new Lifetime(LifetimeDefinition.ourEternal);

    private LifetimeDefinition Definition => myDefinition ?? LifetimeDefinition.ourEternal;

    public bool IsAlive => Definition.IsAlive;

    public void OnTermination(Action action) => Definition.OnTermination(action);

    public LifetimeDefinition NestedLifetime() => new LifetimeDefinition(this);
  }
}
