// Stand-in for the lifetimes library: nested lifetimes that run their termination actions once, in reverse order.
using System;
using System.Collections.Generic;

namespace JetBrains.Lifetimes
{
  public class LifetimeDefinition : IDisposable
  {
    private readonly List<Action> myActions = new List<Action>();
    private readonly bool myIsEternal;
    private readonly LifetimeDefinition myParent;

    public LifetimeDefinition()
    {
    }

    public LifetimeDefinition(Lifetime parent)
    {
      myParent = parent.Definition;
      myParent.OnTermination(Terminate);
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
      lock (myActions)
      {
        if (IsAlive)
        {
          myActions.Add(action);
          return;
        }
      }
      action();
    }

    public void Terminate()
    {
      if (myIsEternal)
        return;
      Action[] actions;
      lock (myActions)
      {
        if (!IsAlive)
          return;
        IsAlive = false;
        actions = myActions.ToArray();
        myActions.Clear();
      }
      // A nested definition that ends first leaves its parent's list.
      if (myParent != null)
        lock (myParent.myActions)
          myParent.myActions.Remove(Terminate);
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

    internal LifetimeDefinition Definition => myDefinition ?? LifetimeDefinition.ourEternal;

    public bool IsAlive => Definition.IsAlive;

    public void OnTermination(Action action) => Definition.OnTermination(action);
  }
}
