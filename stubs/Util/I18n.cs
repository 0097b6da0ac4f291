// Stand-in for the application's localization component (the platform cannot be had here): resource managers
// that read the assembly's embedded .resources for the current culture.
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using JetBrains.DataFlow;

namespace JetBrains.Application.I18n
{
  /// <summary>
  /// The culture the UI strings are read in.
  /// </summary>
  public sealed class CultureContext
  {
    public CultureContext(CultureInfo culture)
    {
      Culture = culture ?? throw new ArgumentNullException(nameof(culture));
    }

    public CultureInfo Culture { get; }

    /// <summary>
    /// Reads the embedded resources named baseName (e.g. "Ns.Resources.Strings") from the assembly.
    /// </summary>
    public JetResourceManager CreateResourceManager(string baseName, Assembly assembly) =>
      new JetResourceManager(new ResourceManager(baseName, assembly), Culture);
  }

  public static class CultureContextComponent
  {
    /// <summary>
    /// Set from the start to the UI culture of the process, so generated string classes work at once.
    /// </summary>
    public static IProperty<CultureContext> Instance { get; } =
      new Property<CultureContext>("CultureContext", new CultureContext(CultureInfo.CurrentUICulture));
  }

  public class JetResourceManager
  {
    private readonly ResourceManager myResources;
    private readonly CultureInfo myCulture;

    public JetResourceManager(ResourceManager resources, CultureInfo culture)
    {
      myResources = resources ?? throw new ArgumentNullException(nameof(resources));
      myCulture = culture;
      ChoiceFormatter = new ChoiceFormatter(culture);
    }

    protected JetResourceManager()
    {
    }

    public ChoiceFormatter ChoiceFormatter { get; }

    /// <summary>
    /// The string in the given culture, or in the context's culture when none is given; null when absent.
    /// </summary>
    public virtual string GetString(string name, CultureInfo culture) => myResources.GetString(name, culture ?? myCulture);
  }

  /// <summary>
  /// Used while no culture context is set: it has no resources and names the missing string instead.
  /// </summary>
  public sealed class ErrorJetResourceManager : JetResourceManager
  {
    public static readonly ErrorJetResourceManager Instance = new ErrorJetResourceManager();

    private ErrorJetResourceManager()
    {
    }

    public override string GetString(string name, CultureInfo culture) => "<" + name + ">";
  }

  /// <summary>
  /// Formats "{0:item|items}" as the first form for 1 and the second form otherwise; other formats as the culture does.
  /// </summary>
  public sealed class ChoiceFormatter : IFormatProvider, ICustomFormatter
  {
    private readonly CultureInfo myCulture;

    public ChoiceFormatter(CultureInfo culture)
    {
      myCulture = culture ?? CultureInfo.CurrentCulture;
    }

    public object GetFormat(Type formatType) => formatType == typeof(ICustomFormatter) ? this : myCulture.GetFormat(formatType);

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      if (format != null && format.Contains('|') && arg is IConvertible number)
      {
        var forms = format.Split('|');
        return number.ToDecimal(myCulture) == 1 ? forms[0] : forms[1];
      }
      return arg is IFormattable formattable ? formattable.ToString(format, myCulture) : arg?.ToString() ?? string.Empty;
    }
  }
}
