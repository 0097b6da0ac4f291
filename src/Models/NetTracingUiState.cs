/*
 * Exposes the tracing switches for inlining and accuracy as controllers bound to their own
 * settings key, which is separate from the line-by-line key that has the same property names. The
 * parameterless constructor leaves both of them null.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models
{
  using System.Diagnostics.CodeAnalysis;
  using JetBrains.Common.Util.DataPipes;
  using JetBrains.Common.Util.Shell;
  using JetBrains.dotTrace.Home.Presentation.Models.Persistence;
  using JetBrains.Lifetimes;

  public class NetTracingUiState
  {
    public IDataController<bool> EnableInlining { get; set; }
    public IDataController<bool> HighAccuracy { get; set; }

    internal NetTracingUiState()
    {
    }

    [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
    internal NetTracingUiState(Lifetime lifetime, SettingsFileLive liveFile)
    {
      var key = liveFile.GetKey<NetTracingSettingsKey>();

      EnableInlining = key.GetProperty(lifetime, key1 => key1.EnableInlining).ToDataController(lifetime);
      HighAccuracy = key.GetProperty(lifetime, key1 => key1.HighAccuracy).ToDataController(lifetime);
    }
  }
}
