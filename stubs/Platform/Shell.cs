// Stand-in for the application shell's services (the platform cannot be had here): host and product
// description, window branding, the about box, the licence check (which always refuses), feedback
// (nothing happens without a feedback host) and web-address mapping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JetBrains.Application.BuildScript.Application
{
  /// <summary>
  /// The host program: the folder where it keeps per-user data.
  /// </summary>
  public class HostInfo
  {
    public HostInfo(string localDataFolder = null)
    {
      LocalDataFolder = localDataFolder ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "ProfilerHome");
    }

    public string LocalDataFolder { get; }
  }
}

namespace JetBrains.Application.Environment.RunsProducts
{
  /// <summary>
  /// The configurations the product runs in (such as "Internal"), from the given comma-separated list or
  /// else from the environment variable PRODUCT_CONFIGURATIONS.
  /// </summary>
  public class ProductConfigurations
  {
    public const string Variable = "PRODUCT_CONFIGURATIONS";
    public const string Internal = "Internal";

    public ProductConfigurations(string configurations = null)
    {
      Names = (configurations ?? System.Environment.GetEnvironmentVariable(Variable) ?? "")
        .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    public IReadOnlyList<string> Names { get; }

    public bool Contains(string name) => Names.Contains(name, StringComparer.OrdinalIgnoreCase);
  }
}

namespace JetBrains.Application.Environment.Helpers
{
  using JetBrains.Application.Environment.RunsProducts;

  public static class ProductConfigurationsEx
  {
    public static bool IsInternalMode(this ProductConfigurations configurations) => configurations.Contains(ProductConfigurations.Internal);
  }
}

namespace JetBrains.Application.JetBrainsShared
{
  /// <summary>
  /// The product name and version shown in window titles and dialogs.
  /// </summary>
  public interface IWindowBranding
  {
    string ProductName { get; }
    string Version { get; }
  }

  public class WindowBranding : IWindowBranding
  {
    public WindowBranding(string productName = "Profiler")
    {
      ProductName = productName;
      Version = (Assembly.GetEntryAssembly() ?? typeof(WindowBranding).Assembly).GetName().Version?.ToString() ?? "";
    }

    public string ProductName { get; }
    public string Version { get; }
  }
}

namespace JetBrains.Application.StdApplicationUI.About
{
  using JetBrains.Application.JetBrainsShared;

  /// <summary>
  /// The about box; shown on the console.
  /// </summary>
  public class AboutBox
  {
    private readonly IWindowBranding myBranding;

    public AboutBox(IWindowBranding branding)
    {
      myBranding = branding ?? throw new ArgumentNullException(nameof(branding));
    }

    public void Show()
    {
      Console.WriteLine($"[about] {myBranding.ProductName} {myBranding.Version}");
      Console.WriteLine($"[about] runtime {System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription} on {System.Runtime.InteropServices.RuntimeInformation.OSDescription}");
    }
  }
}

namespace JetBrains.Application.License2
{
  public interface ILicense2CheckComponent
  {
    /// <summary>
    /// One line per valid licence.
    /// </summary>
    IEnumerable<string> GetValidLicensePresentation();
  }

  /// <summary>
  /// No licence can be checked here, so every check refuses and there is no valid licence to present.
  /// </summary>
  public class License2CheckComponent : ILicense2CheckComponent
  {
    public IEnumerable<string> GetValidLicensePresentation() => Array.Empty<string>();
  }
}

namespace JetBrains.Application.UI.Help.Feedback
{
  using JetBrains.Application.StdApplicationUI;

  /// <summary>
  /// Opens the feedback window; no implementation exists in a console host.
  /// </summary>
  public interface IFeedbackCenterHostFactory
  {
    void Open(string title, string productName, IMainWindow owner, FeedbackPartsContainer parts);
  }

  /// <summary>
  /// The parts (logs, system info) a feedback report may attach; none here.
  /// </summary>
  public class FeedbackPartsContainer
  {
  }
}

namespace JetBrains.UI.Feedback
{
  using JetBrains.Application.JetBrainsShared;
  using JetBrains.Application.Settings;
  using JetBrains.Application.StdApplicationUI;
  using JetBrains.Application.UI.Help.Feedback;

  public static class SubmitAction
  {
    public static void OpenForFeedback(IFeedbackCenterHostFactory factory, IWindowBranding branding, IMainWindow mainWindow,
      FeedbackPartsContainer parts, ISettingsStore settingsStore) =>
      factory.Open("Submit Feedback", branding.ProductName, mainWindow, parts);

    public static void OpenForBugReport(IFeedbackCenterHostFactory factory, IWindowBranding branding, IMainWindow mainWindow,
      FeedbackPartsContainer parts, ISettingsStore settingsStore) =>
      factory.Open("Report a Bug", branding.ProductName, mainWindow, parts);
  }
}

namespace JetBrains.Application.Communication
{
  /// <summary>
  /// Maps a web address of the maker to the one to open (for instance a mirror); null when it has none.
  /// </summary>
  public interface IJetBrainsResourceMappingProvider
  {
    string Map(string url);
  }
}
