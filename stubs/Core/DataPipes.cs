// Stand-in for the data-pipes library: reactive values (providers, controllers), their combinators and the
// INotifyPropertyChanged notifiers that views bind to. A change of a source reaches every transform,
// publish and subscription; deferred and thread-switching pipes go through DataPipeDispatcher.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataSource
  {
    /// <summary>
    /// False while the value cannot be had: a source has none, or a safe transform failed. Value is then default.
    /// </summary>
    bool HasValue { get; }

    /// <summary>
    /// Calls the handler after each change of the value, until the lifetime ends.
    /// </summary>
    void AdviseChange(Lifetime lifetime, Action handler);
  }

  public interface IDataProvider<out T> : IDataSource
  {
    T Value { get; }
  }

  public interface IDataController<T> : IDataProvider<T>
  {
    new T Value { get; set; }
  }

  public interface IDataNotifier<out T> : INotifyPropertyChanged
  {
    T Value { get; }
  }

  public interface IWriteableDataNotifier<T> : IDataNotifier<T>
  {
    new T Value { get; set; }
  }

  public interface IDataSignal
  {
    void Fire();
    void Subscribe(Lifetime lifetime, Action handler);
  }

  public interface IDataEvent<T>
  {
    void Fire(T value);
    void Subscribe(Lifetime lifetime, Action<T> handler);
  }

  public interface IDataSink<out T>
  {
    T Value { get; }
  }

  /// <summary>
  /// The main-thread queue of the data pipes: deferred updates and SwitchToMainThread post here, and the host
  /// runs them with Pump, which also waits for pending timers and thread-pool work.
  /// </summary>
  public static class DataPipeDispatcher
  {
    private static readonly Queue<Action> ourQueue = new Queue<Action>();
    private static int ourPending;

    public static void Post(Action action)
    {
      lock (ourQueue)
      {
        ourQueue.Enqueue(action);
        Monitor.PulseAll(ourQueue);
      }
    }

    internal static void Later(TimeSpan delay, Action action) => Background(() =>
    {
      Thread.Sleep(delay);
      Post(action);
    });

    internal static void Background(Action action)
    {
      Interlocked.Increment(ref ourPending);
      Task.Run(() =>
      {
        try
        {
          action();
        }
        finally
        {
          lock (ourQueue)
          {
            Interlocked.Decrement(ref ourPending);
            Monitor.PulseAll(ourQueue);
          }
        }
      });
    }

    /// <summary>
    /// Runs queued actions until nothing is queued or pending, or the timeout passes.
    /// </summary>
    public static void Pump(int timeoutMs = 10000)
    {
      var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
      while (true)
      {
        Action next;
        lock (ourQueue)
        {
          while (ourQueue.Count == 0)
          {
            var left = deadline - DateTime.UtcNow;
            if (Volatile.Read(ref ourPending) == 0 || left <= TimeSpan.Zero)
              return;
            Monitor.Wait(ourQueue, left);
          }
          next = ourQueue.Dequeue();
        }
        next();
      }
    }
  }

  /// <summary>
  /// Thrown by a computation to say that it has no value now.
  /// </summary>
  public class NoValueException : Exception
  {
  }

  /// <summary>
  /// Base of every provider: keeps its subscribers and a cached value that is recomputed on demand.
  /// </summary>
  public abstract class DataProviderBase<T> : IDataProvider<T>
  {
    private readonly List<Action> myHandlers = new List<Action>();
    private bool myIsComputed;
    private bool myHasValue;
    private T myValue;
    private int myVersion;

    protected abstract T Compute();

    private void Ensure()
    {
      if (myIsComputed)
        return;
      var version = myVersion;
      try
      {
        myValue = Compute();
        myHasValue = true;
      }
      catch (NoValueException)
      {
        myValue = default;
        myHasValue = false;
      }
      // A source that changed meanwhile (on another thread) leaves the value to be computed again.
      myIsComputed = version == myVersion;
    }

    public bool HasValue
    {
      get
      {
        Ensure();
        return myHasValue;
      }
    }

    public T Value
    {
      get
      {
        Ensure();
        return myValue;
      }
    }

    /// <summary>
    /// Called when a source changed: recomputes and notifies when the value differs.
    /// </summary>
    protected void Invalidate()
    {
      var was = myIsComputed;
      var had = myHasValue;
      var old = myValue;
      myVersion++;
      myIsComputed = false;
      bool anyone;
      lock (myHandlers)
        anyone = myHandlers.Count > 0;
      if (!anyone)
        return;
      Ensure();
      if (!was || had != myHasValue || !Equals(old, myValue))
        Notify();
    }

    protected void Notify()
    {
      Action[] handlers;
      lock (myHandlers)
        handlers = myHandlers.ToArray();
      foreach (var handler in handlers)
        handler();
    }

    public void AdviseChange(Lifetime lifetime, Action handler)
    {
      Ensure();
      lock (myHandlers)
        myHandlers.Add(handler);
      lifetime.OnTermination(() =>
      {
        lock (myHandlers)
          myHandlers.Remove(handler);
      });
    }

    protected static bool Equals(T a, T b) => EqualityComparer<T>.Default.Equals(a, b);
  }

  public class DataController<T> : DataProviderBase<T>, IDataController<T>
  {
    private T myStored;

    public DataController(T value)
    {
      myStored = value;
    }

    protected override T Compute() => myStored;

    public new T Value
    {
      get => myStored;
      set
      {
        if (Equals(myStored, value))
          return;
        myStored = value;
        Invalidate();
      }
    }

    T IDataController<T>.Value
    {
      get => Value;
      set => Value = value;
    }
  }

  /// <summary>
  /// A value computed from sources; recomputed when any of them changes.
  /// </summary>
  public class ComputedDataProvider<T> : DataProviderBase<T>
  {
    private readonly Func<T> myCompute;

    public ComputedDataProvider(Func<T> compute, params IDataSource[] sources)
    {
      myCompute = compute;
      foreach (var source in sources)
        source.AdviseChange(Lifetime.Eternal, Invalidate);
    }

    internal ComputedDataProvider(Func<T> compute, IEnumerable<Action<Action>> subscriptions)
    {
      myCompute = compute;
      foreach (var subscribe in subscriptions)
        subscribe(Invalidate);
    }

    protected override T Compute() => myCompute();

    internal void Refresh() => Invalidate();
  }

  /// <summary>
  /// A computed value that can be written: writes go to the given setter.
  /// </summary>
  public class ComputedDataController<T> : ComputedDataProvider<T>, IDataController<T>
  {
    private readonly Action<T> mySetter;

    internal ComputedDataController(Func<T> compute, Action<T> setter, IEnumerable<Action<Action>> subscriptions)
      : base(compute, subscriptions)
    {
      mySetter = setter;
    }

    T IDataController<T>.Value
    {
      get => Value;
      set
      {
        mySetter(value);
        Refresh();
      }
    }
  }

  /// <summary>
  /// A provider whose value is pushed into it (deferred, asynchronous and stateful pipes).
  /// </summary>
  public class PushedDataProvider<T> : DataProviderBase<T>
  {
    private T myCurrent;

    private bool myHasCurrent;

    public PushedDataProvider(bool hasValue, T initial)
    {
      myHasCurrent = hasValue;
      myCurrent = initial;
    }

    protected override T Compute() => myHasCurrent ? myCurrent : throw new NoValueException();

    public void Push(bool hasValue, T value)
    {
      myHasCurrent = hasValue;
      myCurrent = value;
      Invalidate();
    }
  }

  /// <summary>
  /// The collection itself, re-announced on each of its changes although it stays the same object.
  /// </summary>
  public class CollectionDataProvider<T> : DataProviderBase<T> where T : INotifyCollectionChanged
  {
    private readonly T myCollection;

    public CollectionDataProvider(T collection)
    {
      myCollection = collection;
      collection.CollectionChanged += (_, _) => Notify();
    }

    protected override T Compute() => myCollection;
  }

  public class DataSignal : IDataSignal
  {
    private readonly Signal<bool> mySignal = new Signal<bool>();

    public void Fire() => mySignal.Fire(true);

    public void Subscribe(Lifetime lifetime, Action handler) => mySignal.Advise_NoAcknowledgement(lifetime, _ => handler());
  }

  public class DataEvent<T> : IDataEvent<T>
  {
    private readonly Signal<T> mySignal = new Signal<T>();

    public void Fire(T value) => mySignal.Fire(value);

    public void Subscribe(Lifetime lifetime, Action<T> handler) => mySignal.Advise_NoAcknowledgement(lifetime, handler);
  }

  /// <summary>
  /// A bindable view of a provider: raises PropertyChanged("Value") on each change; writes go to the setter.
  /// </summary>
  public class DataNotifier<T> : IWriteableDataNotifier<T>
  {
    private readonly IDataProvider<T> mySource;
    private readonly Action<T> mySetter;

    public DataNotifier(IDataProvider<T> source, Action<T> setter, Lifetime lifetime)
    {
      mySource = source;
      mySetter = setter;
      source.AdviseChange(lifetime, () => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))));
    }

    public T Value
    {
      get => mySource.Value;
      set
      {
        if (mySetter == null)
          throw new InvalidOperationException("The value is read-only");
        mySetter(value);
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
  }

  public class DataSink<T> : IDataSink<T>
  {
    private readonly IDataProvider<T> mySource;

    public DataSink(IDataProvider<T> source, Lifetime lifetime)
    {
      mySource = source;
      source.AdviseChange(lifetime, () => { });
    }

    public T Value => mySource.Value;
  }

  public class DataCommand : JetBrains.Common.Util.ICommandContainer
  {
    private readonly IDataProvider<bool> myCanExecute;
    private readonly Action myAction;

    public DataCommand(IDataProvider<bool> canExecute, Action action)
    {
      myCanExecute = canExecute;
      myAction = action;
      canExecute.AdviseChange(Lifetime.Eternal, () => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
    }

    public bool CanExecute(object parameter) => myCanExecute.Value;

    public void Execute(object parameter)
    {
      if (CanExecute(parameter))
        myAction();
    }

    public event EventHandler CanExecuteChanged;
  }

  /// <summary>
  /// The result of If: the then-value while the condition holds, else default until Else gives another branch.
  /// </summary>
  public class IfDataProvider<T> : ComputedDataProvider<T>
  {
    private readonly IDataProvider<bool> myCondition;
    private readonly IDataProvider<T> myThen;

    internal IfDataProvider(IDataProvider<bool> condition, IDataProvider<T> then)
      : base(() => DataPipesEx.Get(condition) ? DataPipesEx.Get(then) : default, DataPipesEx.Subscriptions(condition, then))
    {
      myCondition = condition;
      myThen = then;
    }

    public IDataProvider<T> Else(IDataProvider<T> otherwise) =>
      new ComputedDataProvider<T>(() => DataPipesEx.Get(myCondition) ? DataPipesEx.Get(myThen) : DataPipesEx.Get(otherwise),
        DataPipesEx.Subscriptions(myCondition, myThen, otherwise));

    public IDataProvider<T> ElseDefault() => this;
  }

  public static class DataProviders
  {
    public static IDataController<T> Create<T>(T value = default) => new DataController<T>(value);

    public static IDataProvider<T> CreateConst<T>(T value) => new DataController<T>(value);

    public static IDataProvider<T> Null<T>() where T : class => new DataController<T>(null);

    public static IDataProvider<T> Empty<T>() => new DataController<T>(default);

    public static IDataProvider<bool> True => new DataController<bool>(true);

    public static IDataSignal CreateSignal() => new DataSignal();

    public static IDataEvent<T> CreateEvent<T>() => new DataEvent<T>();
  }

  public static class DataNotifiers
  {
    public static IDataNotifier<bool> False => false.AsDataNotifier();
  }

  public static class PublishEx
  {
    public static IDataNotifier<T> Publish<T>(IDataProvider<T> source) => source.Publish();
  }

  /// <summary>
  /// The lifetime that asynchronous pipes run under.
  /// </summary>
  public class DataPipeLifetime
  {
    public DataPipeLifetime(Lifetime lifetime)
    {
      Lifetime = lifetime;
    }

    public Lifetime Lifetime { get; }
  }

  public static class DataPipesEx
  {
    internal static IEnumerable<Action<Action>> Subscriptions(params IDataSource[] sources) =>
      sources.Select(source => (Action<Action>) (handler => source.AdviseChange(Lifetime.Eternal, handler)));

    /// <summary>
    /// Computes only while every source has a value.
    /// </summary>
    internal static IDataProvider<T> Computed<T>(Func<T> compute, params IDataSource[] sources) =>
      new ComputedDataProvider<T>(() =>
      {
        Require(sources);
        return compute();
      }, Subscriptions(sources));

    private static void Require(params IDataSource[] sources)
    {
      if (!sources.All(source => source.HasValue))
        throw new NoValueException();
    }

    internal static T Get<T>(IDataProvider<T> source)
    {
      Require(source);
      return source.Value;
    }

    public static IDataProvider<TR> Transform<T, TR>(this IDataProvider<T> source, Func<T, TR> transform) =>
      Computed(() => transform(source.Value), source);

    public static IDataProvider<TR> Transform<T1, T2, TR>(this IDataProvider<T1> source, IDataProvider<T2> other, Func<T1, T2, TR> transform) =>
      source.Combine(other, transform);

    /// <summary>
    /// No input, null input, or a transform that throws gives no value.
    /// </summary>
    public static IDataProvider<TR> TransformSafe<T, TR>(this IDataProvider<T> source, Func<T, TR> transform) =>
      new ComputedDataProvider<TR>(() => source.HasValue && source.Value != null ? Safe(() => transform(source.Value)) : throw new NoValueException(),
        Subscriptions(source));

    /// <summary>
    /// As TransformSafe, with the fallback instead of no value.
    /// </summary>
    public static IDataProvider<TR> TransformSafe<T, TR>(this IDataProvider<T> source, Func<T, TR> transform, TR fallback)
    {
      var safe = source.TransformSafe(transform);
      return new ComputedDataProvider<TR>(() => safe.HasValue ? safe.Value : fallback, Subscriptions(safe));
    }

    private static TR Safe<TR>(Func<TR> compute)
    {
      try
      {
        return compute();
      }
      catch (Exception e) when (!(e is NoValueException))
      {
        throw new NoValueException();
      }
    }

    public static IDataController<TR> TransformToController<T, TR>(this IDataController<T> source, Func<T, TR> forward, Func<TR, T> backward, Lifetime lifetime) =>
      new ComputedDataController<TR>(() => forward(Get(source)), value => source.Value = backward(value), Subscriptions(source));

    /// <summary>
    /// The transform sees the new value and its own previous result.
    /// </summary>
    public static IDataProvider<T> TransformWithPrevious<T>(this IDataProvider<T> source, Func<T, T, T> transform)
    {
      var result = new PushedDataProvider<T>(source.HasValue, source.HasValue ? transform(source.Value, default) : default);
      source.AdviseChange(Lifetime.Eternal, () =>
      {
        if (source.HasValue)
          result.Push(true, transform(source.Value, result.Value));
      });
      return result;
    }

    /// <summary>
    /// Computes on the thread pool; the result arrives on the main-thread queue.
    /// </summary>
    public static IDataProvider<TR> TransformAsync<T, TR>(this IDataProvider<T> source, DataPipeLifetime lifetime, Func<T, TR> transform)
    {
      var result = new PushedDataProvider<TR>(false, default);
      var latest = 0;
      void Start()
      {
        if (!source.HasValue)
          return;
        var input = source.Value;
        var version = Interlocked.Increment(ref latest);
        DataPipeDispatcher.Background(() =>
        {
          var output = transform(input);
          // Only the newest input's result is shown; an older one that ends later is dropped.
          DataPipeDispatcher.Post(() =>
          {
            if (lifetime.Lifetime.IsAlive && version == latest)
              result.Push(true, output);
          });
        });
      }
      source.AdviseChange(lifetime.Lifetime, Start);
      Start();
      return result;
    }

    public static DataPipeLifetime CreateDataPipeLifetime(this Lifetime lifetime) => new DataPipeLifetime(lifetime);

    public static IDataProvider<TR> Combine<T1, T2, TR>(this IDataProvider<T1> source, IDataProvider<T2> other, Func<T1, T2, TR> combine) =>
      Computed(() => combine(source.Value, other.Value), source, other);

    public static IDataProvider<TR> Combine<T1, T2, T3, TR>(this IDataProvider<T1> source, IDataProvider<T2> second, IDataProvider<T3> third, Func<T1, T2, T3, TR> combine) =>
      Computed(() => combine(source.Value, second.Value, third.Value), source, second, third);

    /// <summary>
    /// No value while either input is null or the combination throws.
    /// </summary>
    public static IDataProvider<TR> CombineSafe<T1, T2, TR>(this IDataProvider<T1> source, IDataProvider<T2> other, Func<T1, T2, TR> combine) =>
      Computed(() => source.Value == null || other.Value == null ? throw new NoValueException() : Safe(() => combine(source.Value, other.Value)), source, other);

    /// <summary>
    /// Follows the provider that the selector gives for the current value; a null value selects none (no value).
    /// </summary>
    public static IDataProvider<TR> Select<T, TR>(this IDataProvider<T> source, Func<T, IDataProvider<TR>> selector)
    {
      var inner = source.Transform(value => value == null ? null : selector(value));
      var lifetime = new LifetimeDefinition();
      ComputedDataProvider<TR> result = null;
      void Follow()
      {
        lifetime.Terminate();
        lifetime = new LifetimeDefinition();
        inner.Value?.AdviseChange(lifetime.Lifetime, () => result?.Refresh());
      }
      result = new ComputedDataProvider<TR>(() => Get(Get(inner) ?? throw new NoValueException()), new Action<Action>[]
      {
        handler => inner.AdviseChange(Lifetime.Eternal, () =>
        {
          Follow();
          handler();
        })
      });
      Follow();
      return result;
    }

    public static IfDataProvider<T> If<T>(this IDataProvider<bool> condition, T then) => new IfDataProvider<T>(condition, new DataController<T>(then));

    public static IfDataProvider<T> If<T>(this IDataProvider<bool> condition, IDataProvider<T> then) => new IfDataProvider<T>(condition, then);

    public static IfDataProvider<T> IfTrue<T>(this IDataProvider<bool> condition, T then) => condition.If(then);

    public static IDataProvider<bool> And(this IDataProvider<bool> source, IDataProvider<bool> other) => source.Combine(other, (a, b) => a && b);

    public static IDataProvider<bool> Invert(this IDataProvider<bool> source) => source.Transform(value => !value);

    /// <summary>
    /// Changes reach subscribers on the main-thread queue rather than at once.
    /// </summary>
    public static IDataProvider<T> DeferUpdate<T>(this IDataProvider<T> source) => Deferred(source, action => DataPipeDispatcher.Post(action));

    public static IDataProvider<T> DeferUpdate<T>(this IDataProvider<T> source, TimeSpan delay) => Deferred(source, action => DataPipeDispatcher.Later(delay, action));

    public static IDataProvider<T> Defer<T>(this IDataProvider<T> source, int milliseconds) => source.DeferUpdate(TimeSpan.FromMilliseconds(milliseconds));

    private static IDataProvider<T> Deferred<T>(IDataProvider<T> source, Action<Action> schedule)
    {
      var result = new PushedDataProvider<T>(source.HasValue, source.Value);
      source.AdviseChange(Lifetime.Eternal, () => schedule(() => result.Push(source.HasValue, source.Value)));
      return result;
    }

    public static IDataProvider<T> SwitchToThreadPool<T>(this IDataProvider<T> source, Lifetime lifetime)
    {
      var result = new PushedDataProvider<T>(false, default);
      void Start()
      {
        var (has, value) = (source.HasValue, source.Value);
        // Leaves for the pool once the main thread is free, so the pipe is not computed on two threads at once.
        DataPipeDispatcher.Post(() => DataPipeDispatcher.Background(() => result.Push(has, value)));
      }
      source.AdviseChange(lifetime, Start);
      Start();
      return result;
    }

    public static IDataProvider<T> SwitchToMainThread<T>(this IDataProvider<T> source, Lifetime lifetime)
    {
      var result = new PushedDataProvider<T>(false, default);
      void Start()
      {
        var (has, value) = (source.HasValue, source.Value);
        DataPipeDispatcher.Post(() => result.Push(has, value));
      }
      source.AdviseChange(lifetime, Start);
      Start();
      return result;
    }

    /// <summary>
    /// Calls the handler with the current value and then with each change, while there is a value.
    /// </summary>
    public static void Subscribe<T>(this IDataProvider<T> source, Lifetime lifetime, Action<T> handler)
    {
      void Call()
      {
        if (source.HasValue)
          handler(source.Value);
      }
      source.AdviseChange(lifetime, Call);
      Call();
    }

    /// <summary>
    /// As Subscribe, skipping null values.
    /// </summary>
    public static void SubscribeSafe<T>(this IDataProvider<T> source, Lifetime lifetime, Action<T> handler) =>
      source.Subscribe(lifetime, value =>
      {
        if (value != null)
          handler(value);
      });

    /// <summary>
    /// Calls the handler once, with the first value that is not null.
    /// </summary>
    public static void SubscribeFirstNotNull<T>(this IDataProvider<T> source, Lifetime lifetime, Action<T> handler)
    {
      var once = new LifetimeDefinition(lifetime);
      source.Subscribe(once.Lifetime, value =>
      {
        if (value == null || !once.IsAlive)
          return;
        once.Terminate();
        handler(value);
      });
    }

    public static T PeekValueOrDefault<T>(this IDataProvider<T> source) => source == null ? default : source.Value;

    public static IDataSink<T> ToSink<T>(this IDataProvider<T> source, Lifetime lifetime) => new DataSink<T>(source, lifetime);

    public static IDataSink<T> ToSinkForever<T>(this IDataProvider<T> source) => new DataSink<T>(source, Lifetime.Eternal);

    public static JetBrains.Common.Util.ICommandContainer ToCommand(this IDataProvider<bool> canExecute, Action action) => new DataCommand(canExecute, action);

    public static IDataProvider<T> AsDataProvider<T>(this T value) => new DataController<T>(value);

    public static IDataNotifier<T> AsDataNotifier<T>(this T value) => new DataController<T>(value).Publish();

    /// <summary>
    /// The collection itself, re-announced on each of its changes.
    /// </summary>
    public static IDataProvider<T> AsDataProviderCollectionChanged<T>(this T collection) where T : INotifyCollectionChanged =>
      new CollectionDataProvider<T>(collection);

    /// <summary>
    /// A live property as a provider: reads its value and follows its changes.
    /// </summary>
    public static IDataProvider<T> ToDataProvider<T>(this IProperty<T> property) =>
      new ComputedDataProvider<T>(() => property.Value, new Action<Action>[] { handler => property.Change.Advise_NoAcknowledgement(Lifetime.Eternal, _ => handler()) });

    public static IDataController<T> ToDataController<T>(this IProperty<T> property, Lifetime lifetime) =>
      new ComputedDataController<T>(() => property.Value, value => property.Value = value,
        new Action<Action>[] { handler => property.Change.Advise_NoAcknowledgement(lifetime, _ => handler()) });

    /// <summary>
    /// The model's value seeded from the stored UI state; writes go to both.
    /// </summary>
    public static IDataController<T> InjectUiState<T>(this IDataController<T> model, IDataController<T> uiState, Lifetime lifetime)
    {
      model.Value = uiState.Value;
      return new ComputedDataController<T>(() => Get(model), value =>
      {
        model.Value = value;
        uiState.Value = value;
      }, Subscriptions(model));
    }

    public static IDataNotifier<T> Publish<T>(this IDataProvider<T> source) => new DataNotifier<T>(source, null, Lifetime.Eternal);

    public static IDataNotifier<T> PublishAndActivate<T>(this IDataProvider<T> source, Lifetime lifetime) => new DataNotifier<T>(source, null, lifetime);

    public static IWriteableDataNotifier<T> PublishWriteable<T>(this IDataController<T> source) =>
      new DataNotifier<T>(source, value => source.Value = value, Lifetime.Eternal);

    /// <summary>
    /// Writes go to the setter only; the shown value follows the source.
    /// </summary>
    public static IWriteableDataNotifier<T> PublishWriteable<T>(this IDataProvider<T> source, Action<T> setter, bool activate = false) =>
      new DataNotifier<T>(source, setter, Lifetime.Eternal);

    /// <summary>
    /// The stored UI state is applied through the setter at once, and each write goes to the setter and the state.
    /// </summary>
    public static IWriteableDataNotifier<T> PublishWriteableWithUiState<T>(this IDataProvider<T> source, Action<T> setter, IDataController<T> uiState, T defaultValue = default)
    {
      setter(uiState.Value);
      return new DataNotifier<T>(source, value =>
      {
        setter(value);
        uiState.Value = value;
      }, Lifetime.Eternal);
    }
  }
}
