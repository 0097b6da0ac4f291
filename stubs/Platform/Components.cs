// Stand-in for the application platform's component model: zone markers, component attributes and
// instantiation kinds (the platform cannot be had here). They are plain markers; the example host's
// container does the registering.
using System;

namespace JetBrains.Application.BuildScript.Application.Zones
{
  /// <summary>
  /// Marks a class that states which zones its namespace, or the marked component, needs.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class ZoneMarkerAttribute : Attribute
  {
    public ZoneMarkerAttribute(params Type[] requiredZones)
    {
      RequiredZones = requiredZones;
    }

    public Type[] RequiredZones { get; }
  }

  /// <summary>
  /// Declares on a zone marker that the zone TZone must be active.
  /// </summary>
  public interface IRequire<TZone>
  {
  }

  public interface IUIInteractiveEnvZone
  {
  }

  public interface IInternalVisibilityZone
  {
  }
}

namespace JetBrains.Profiler.Zones
{
  public interface IProfilerZone
  {
  }
}

namespace JetBrains.Application.Parts
{
  /// <summary>
  /// How the container creates a component.
  /// </summary>
  public enum Instantiation
  {
    ShellLocal,
    DemandAnyThreadSafe
  }
}

namespace JetBrains.Application
{
  using JetBrains.Application.Parts;

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ShellComponentAttribute : Attribute
  {
    public ShellComponentAttribute(Instantiation instantiation)
    {
    }
  }
}

namespace JetBrains.Application.Components
{
  /// <summary>
  /// Marks a component that, when present, hides the fallback TFallback registered for the same roles.
  /// </summary>
  public interface IHideImplementation<TFallback>
  {
  }
}
