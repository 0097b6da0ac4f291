// Stand-in for the application platform's help and browser services (the platform cannot be had here):
// opening a help topic or a web address prints the address it would open.
using System;

namespace JetBrains.Application.Help
{
  /// <summary>
  /// A help topic; its page is "{Topic}.html" under the product's help root.
  /// </summary>
  public sealed class HelpId
  {
    public HelpId(string topic)
    {
      Topic = topic ?? throw new ArgumentNullException(nameof(topic));
    }

    public string Topic { get; }

    public static readonly HelpId RunningAndConfiguringDotTrace = new HelpId(nameof(RunningAndConfiguringDotTrace));

    public override string ToString() => Topic;
  }

  /// <summary>
  /// Help topics of the profiler's tutorials.
  /// </summary>
  public static class DotTraceHelpId
  {
    public static readonly HelpId GetStartedWithProfiling = new HelpId(nameof(GetStartedWithProfiling));
    public static readonly HelpId GetStartedWithTimelineProfiling = new HelpId(nameof(GetStartedWithTimelineProfiling));
    public static readonly HelpId HowToInstallAndRunStandalone = new HelpId(nameof(HowToInstallAndRunStandalone));
    public static readonly HelpId ProfiledAppStandAlone = new HelpId(nameof(ProfiledAppStandAlone));
    public static readonly HelpId ProfiledAppRunningProcess = new HelpId(nameof(ProfiledAppRunningProcess));
    public static readonly HelpId ProfiledAppWeb = new HelpId(nameof(ProfiledAppWeb));
    public static readonly HelpId ProfiledAppWcf = new HelpId(nameof(ProfiledAppWcf));
    public static readonly HelpId ProfiledAppWindowsService = new HelpId(nameof(ProfiledAppWindowsService));
    public static readonly HelpId ProfiledAppUnitTests = new HelpId(nameof(ProfiledAppUnitTests));
    public static readonly HelpId ProfiledAppMethodInvocation = new HelpId(nameof(ProfiledAppMethodInvocation));
    public static readonly HelpId ProfilingApiProfiler = new HelpId(nameof(ProfilingApiProfiler));
  }
}

namespace JetBrains.Application.StdApplicationUI
{
  /// <summary>
  /// Opens web addresses in the browser; here it prints the address instead.
  /// </summary>
  public class OpensUri
  {
    public void OpenUri(Uri uri)
    {
      if (uri == null)
        throw new ArgumentNullException(nameof(uri));
      Console.WriteLine($"[browser] open {uri.AbsoluteUri}");
    }
  }

  /// <summary>
  /// The application's main window (none in a console host).
  /// </summary>
  public interface IMainWindow
  {
  }
}

namespace JetBrains.Application.UI.Help
{
  using JetBrains.Application.Help;
  using JetBrains.Application.StdApplicationUI;

  public interface IShowHelp
  {
    /// <summary>
    /// Opens the topic in the help of the given product; false when there is nothing to open.
    /// </summary>
    bool ShowProductHelp(HelpId id, string product);
  }

  /// <summary>
  /// Shows help topics from the online help site, through the browser.
  /// </summary>
  public class ShowOnlineHelpHandler : IShowHelp
  {
    public const string DefaultProduct = "profiler";

    private readonly OpensUri myOpensUri;
    private readonly string myHelpRoot;

    public ShowOnlineHelpHandler(OpensUri opensUri, string helpRoot = "https://help.example/")
    {
      myOpensUri = opensUri ?? throw new ArgumentNullException(nameof(opensUri));
      myHelpRoot = helpRoot.EndsWith("/") ? helpRoot : helpRoot + "/";
    }

    private Uri GetHelpUri(HelpId id, string product) => new Uri($"{myHelpRoot}{product}/{id.Topic}.html");

    public bool ShowHelp(HelpId id) => ShowProductHelp(id, DefaultProduct);

    /// <summary>
    /// Opens the start page of the product's help.
    /// </summary>
    public void ShowGeneralHelp(string product = DefaultProduct) => myOpensUri.OpenUri(new Uri($"{myHelpRoot}{product}/"));

    public bool ShowProductHelp(HelpId id, string product)
    {
      if (id == null || string.IsNullOrEmpty(product))
        return false;
      myOpensUri.OpenUri(GetHelpUri(id, product));
      return true;
    }
  }
}
