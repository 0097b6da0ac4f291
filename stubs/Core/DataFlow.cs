// Stand-in for the data-flow library: signals and properties with change notification.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public class PropertyChangedEventArgs<T>
  {
    public PropertyChangedEventArgs(bool hasOld, T old, T @new)
    {
      HasOld = hasOld;
      Old = old;
      New = @new;
    }

    public bool HasOld { get; }
    public T Old { get; }
    public bool HasNew => true;
    public T New { get; }
  }

  public interface ISignal<T>
  {
    void Fire(T value);

    /// <summary>
    /// Subscribes for the lifetime; a property's change signal first acknowledges its current value.
    /// </summary>
    void Advise(Lifetime lifetime, Action<T> handler);

    void Advise_NoAcknowledgement(Lifetime lifetime, Action<T> handler);
  }

  public class Signal<T> : ISignal<T>
  {
    private readonly List<Action<T>> myHandlers = new List<Action<T>>();
    private readonly Func<T> myAcknowledgement;

    public Signal(Func<T> acknowledgement = null)
    {
      myAcknowledgement = acknowledgement;
    }

    public void Fire(T value)
    {
      Action<T>[] handlers;
      lock (myHandlers)
        handlers = myHandlers.ToArray();
      foreach (var handler in handlers)
        handler(value);
    }

    public void Advise(Lifetime lifetime, Action<T> handler)
    {
      if (myAcknowledgement != null)
        handler(myAcknowledgement());
      Advise_NoAcknowledgement(lifetime, handler);
    }

    public void Advise_NoAcknowledgement(Lifetime lifetime, Action<T> handler)
    {
      lock (myHandlers)
        myHandlers.Add(handler);
      lifetime.OnTermination(() =>
      {
        lock (myHandlers)
          myHandlers.Remove(handler);
      });
    }
  }

  public interface IProperty<T>
  {
    T Value { get; set; }
    ISignal<PropertyChangedEventArgs<T>> Change { get; }
  }

  public class Property<T> : IProperty<T>
  {
    private T myValue;

    public Property(string id, T value = default)
    {
      myValue = value;
      Change = new Signal<PropertyChangedEventArgs<T>>(() => new PropertyChangedEventArgs<T>(false, default, myValue));
    }

    public ISignal<PropertyChangedEventArgs<T>> Change { get; }

    public T Value
    {
      get => myValue;
      set
      {
        if (EqualityComparer<T>.Default.Equals(myValue, value))
          return;
        var old = myValue;
        myValue = value;
        Change.Fire(new PropertyChangedEventArgs<T>(true, old, value));
      }
    }
  }

  public static class SignalEx
  {
    public static void Advise_HasNew<T>(this ISignal<PropertyChangedEventArgs<T>> signal, Lifetime lifetime,
      Action<PropertyChangedEventArgs<T>> handler)
    {
      signal.Advise(lifetime, args =>
      {
        if (args.HasNew)
          handler(args);
      });
    }
  }
}
