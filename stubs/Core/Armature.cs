// Stand-in for the Armature dependency-injection builder: a small container with constructor injection,
// singletons (optionally tied to a lifetime), several rules per type, overrides, Lazy<T>, and the
// builder, its lifetime and every instance registered for an interface (IAllRegisteredInstances<T>) injectable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BeatyBit.Armature.Core;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;

namespace BeatyBit.Armature.Core
{
  public readonly struct UnitId
  {
    public UnitId(object kind, object tag)
    {
      Kind = kind;
    }

    public object Kind { get; }
  }

  public readonly struct BuildResult
  {
    public BuildResult(object value)
    {
      HasValue = true;
      Value = value;
    }

    public bool HasValue { get; }
    public object Value { get; }
  }

  public class Builder
  {
    private readonly Dictionary<Type, List<BuildRule>> myRules = new Dictionary<Type, List<BuildRule>>();
    private readonly HashSet<Type> myBuilding = new HashSet<Type>();
    private readonly Lifetime myLifetime;

    public Builder(Lifetime lifetime)
    {
      myLifetime = lifetime;
    }

    /// <summary>
    /// Adds one more rule for T; the last rule answers a request for T, all of them answer IAllRegisteredInstances.
    /// </summary>
    public TreatingTuner<T> Treat<T>() => new TreatingTuner<T>(AddRule(typeof(T), false));

    /// <summary>
    /// Replaces every earlier rule for T.
    /// </summary>
    public TreatingTuner<T> TreatOverride<T>() => new TreatingTuner<T>(AddRule(typeof(T), true));

    private BuildRule AddRule(Type type, bool replace)
    {
      if (!myRules.TryGetValue(type, out var rules) || replace)
        myRules[type] = rules = new List<BuildRule>();
      var rule = new BuildRule(this);
      rules.Add(rule);
      return rule;
    }

    public T Build<T>() => (T) Build(typeof(T));

    public object Build(Type type)
    {
      if (!CanBuild(type))
        throw new InvalidOperationException($"No rule to build {type}");
      return BuildKnown(type);
    }

    public BuildResult BuildUnit(UnitId unitId, object tag)
    {
      var type = unitId.Kind as Type;
      return type != null && CanBuild(type) ? new BuildResult(BuildKnown(type)) : default;
    }

    private bool CanBuild(Type type)
    {
      if (myRules.TryGetValue(type, out var rules) && rules.Count > 0)
        return true;
      if (type == typeof(Builder) || type == typeof(Lifetime))
        return true;
      if (type.IsGenericType)
      {
        var definition = type.GetGenericTypeDefinition();
        if (definition == typeof(IAllRegisteredInstances<>))
          return true;
        if (definition == typeof(Lazy<>))
          return CanBuild(type.GetGenericArguments()[0]);
      }
      return false;
    }

    private object BuildKnown(Type type)
    {
      if (myRules.TryGetValue(type, out var rules) && rules.Count > 0)
        return rules[rules.Count - 1].Get();
      if (type == typeof(Builder))
        return this;
      if (type == typeof(Lifetime))
        return myLifetime;
      var argument = type.GetGenericArguments()[0];
      var helper = type.GetGenericTypeDefinition() == typeof(Lazy<>) ? nameof(CreateLazy) : nameof(CreateAll);
      return GetType().GetMethod(helper, BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(argument).Invoke(this, null);
    }

    private Lazy<T> CreateLazy<T>() => new Lazy<T>(() => (T) BuildKnown(typeof(T)));

    private IAllRegisteredInstances<T> CreateAll<T>() =>
      new AllRegisteredInstances<T>(myRules.TryGetValue(typeof(T), out var rules) ? rules.Select(rule => (T) rule.Get()).ToArray() : new T[0]);

    /// <summary>
    /// Calls the public constructor with the most parameters that can all be built; a parameter
    /// with a default value that cannot be built gets that default.
    /// </summary>
    internal object Create(Type type)
    {
      if (!myBuilding.Add(type))
        throw new InvalidOperationException($"Cyclic dependency while building {type}");
      try
      {
        foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
        {
          var parameters = constructor.GetParameters();
          if (!parameters.All(p => CanBuild(p.ParameterType) || p.HasDefaultValue))
            continue;
          var arguments = parameters.Select(p => CanBuild(p.ParameterType) ? BuildKnown(p.ParameterType) : p.DefaultValue).ToArray();
          try
          {
            return constructor.Invoke(arguments);
          }
          catch (TargetInvocationException e)
          {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
          }
        }
        throw new InvalidOperationException($"No constructor of {type} can be satisfied");
      }
      finally
      {
        myBuilding.Remove(type);
      }
    }

    private class AllRegisteredInstances<T> : IAllRegisteredInstances<T>
    {
      private readonly T[] myItems;

      public AllRegisteredInstances(T[] items)
      {
        myItems = items;
      }

      public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>) myItems).GetEnumerator();

      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
  }

  /// <summary>
  /// How one rule makes its value, and whether it keeps it.
  /// </summary>
  public class BuildRule
  {
    private readonly Builder myBuilder;
    private object mySingleton;
    private bool myHasSingleton;

    internal BuildRule(Builder builder)
    {
      myBuilder = builder;
    }

    internal Func<Builder, object> Factory { get; set; }
    internal bool IsSingleton { get; set; }
    internal Lifetime SingletonLifetime { get; set; }

    internal object Get()
    {
      if (!IsSingleton)
        return Factory(myBuilder);
      if (!myHasSingleton)
      {
        mySingleton = Factory(myBuilder);
        myHasSingleton = true;
        SingletonLifetime.OnTermination(() =>
        {
          (mySingleton as IDisposable)?.Dispose();
          mySingleton = null;
          myHasSingleton = false;
        });
      }
      return mySingleton;
    }
  }
}

namespace BeatyBit.Armature
{
  public class TreatingTuner<T>
  {
    private readonly BuildRule myRule;

    internal TreatingTuner(BuildRule rule)
    {
      myRule = rule;
    }

    public FinalTuner AsIs() => AsCreated<T>();

    /// <summary>
    /// Builds TImpl by its own rules, so a singleton TImpl is shared.
    /// </summary>
    public FinalTuner As<TImpl>() where TImpl : T => Tune(builder => builder.Build(typeof(TImpl)));

    /// <summary>
    /// Creates TImpl directly by its constructor.
    /// </summary>
    public FinalTuner AsCreated<TImpl>() where TImpl : T => Tune(builder => builder.Create(typeof(TImpl)));

    public FinalTuner AsInstance(T instance) => Tune(_ => instance);

    private FinalTuner Tune(Func<Builder, object> factory)
    {
      myRule.Factory = factory;
      return new FinalTuner(myRule);
    }
  }

  public class FinalTuner
  {
    internal FinalTuner(BuildRule rule)
    {
      Rule = rule;
    }

    internal BuildRule Rule { get; }

    public void AsSingleton()
    {
      Rule.IsSingleton = true;
    }
  }
}

namespace JetBrains.Common.ArmatureExtension
{
  using BeatyBit.Armature;

  public static class ArmatureExtensions
  {
    /// <summary>
    /// One instance until the lifetime ends; it is disposed then.
    /// </summary>
    public static void AsSingleton(this FinalTuner tuner, Lifetime lifetime)
    {
      tuner.Rule.IsSingleton = true;
      tuner.Rule.SingletonLifetime = lifetime;
    }
  }
}
