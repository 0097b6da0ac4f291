// Stand-in for the platform's icon types (the platform cannot be had here): the types compiled themed icons
// are declared with; nothing here draws them, so their images are not kept.
using System;
using JetBrains.UI.Icons;
using JetBrains.Util.Icons;

namespace JetBrains.UI.Icons
{
  /// <summary>
  /// Identifies an icon; views look the image up by it.
  /// </summary>
  public abstract class IconId
  {
  }
}

namespace JetBrains.Util.Icons
{
  /// <summary>
  /// An image in the SVG dialect of the icon compiler.
  /// </summary>
  public sealed class TiImage
  {
  }

  public static class TiImageConverter
  {
    public static TiImage FromTiSvg(string svgMarkup) => new TiImage();
  }
}

namespace JetBrains.Application.Icons.CompiledIconsCs
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CompiledIconCsAttribute : Attribute
  {
  }

  /// <summary>
  /// One theme's image of an icon, loaded on demand.
  /// </summary>
  public sealed class ThemedIconThemeImage
  {
    public ThemedIconThemeImage(string themeName, Func<TiImage> load)
    {
    }
  }

  /// <summary>
  /// Base of a compiled icon class; a class may override GetThemeImages to list its images.
  /// </summary>
  public abstract class CompiledIconCsClass
  {
    public virtual ThemedIconThemeImage[] GetThemeImages() => Array.Empty<ThemedIconThemeImage>();
  }

  /// <summary>
  /// The id of a compiled icon: the icon class itself.
  /// </summary>
  public sealed class CompiledIconCsId : IconId, IEquatable<CompiledIconCsId>
  {
    public CompiledIconCsId(Type iconClass)
    {
      IconClass = iconClass ?? throw new ArgumentNullException(nameof(iconClass));
    }

    public Type IconClass { get; }

    public bool Equals(CompiledIconCsId other) => other != null && other.IconClass == IconClass;

    public override bool Equals(object obj) => Equals(obj as CompiledIconCsId);

    public override int GetHashCode() => IconClass.GetHashCode();

    public override string ToString() => IconClass.Name;
  }
}
