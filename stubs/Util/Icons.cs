// Stand-in for the platform's icon types (the platform cannot be had here): plain data holders for compiled
// themed icons and their SVG images.
using System;
using System.Linq;
using System.Reflection;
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
  /// An image in the SVG dialect of the icon compiler, kept as markup.
  /// </summary>
  public sealed class TiImage
  {
    public TiImage(string svgMarkup)
    {
      SvgMarkup = svgMarkup ?? throw new ArgumentNullException(nameof(svgMarkup));
    }

    public string SvgMarkup { get; }
  }

  public static class TiImageConverter
  {
    public static TiImage FromTiSvg(string svgMarkup) => new TiImage(svgMarkup);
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
    private readonly Func<TiImage> myLoad;

    public ThemedIconThemeImage(string themeName, Func<TiImage> load)
    {
      ThemeName = themeName;
      myLoad = load ?? throw new ArgumentNullException(nameof(load));
    }

    public string ThemeName { get; }

    public TiImage Load() => myLoad();
  }

  /// <summary>
  /// Base of a compiled icon class. By default its images are its "Image_Theme" string constants.
  /// </summary>
  public abstract class CompiledIconCsClass
  {
    public virtual ThemedIconThemeImage[] GetThemeImages() =>
      GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        .Where(field => field.IsLiteral && field.FieldType == typeof(string) && field.Name.StartsWith("Image_"))
        .Select(field => new ThemedIconThemeImage(field.Name.Substring("Image_".Length),
          () => TiImageConverter.FromTiSvg((string) field.GetRawConstantValue())))
        .ToArray();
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
