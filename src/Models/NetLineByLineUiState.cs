/*
 * Exposes the line-by-line switches for inlining and accuracy as controllers bound to their
 * settings key. The parameterless constructor, used for the file-less null state, leaves both of
 * them null.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models
{
  using System.Diagnostics.CodeAnalysis;
  using JetBrains.Common.Util.DataPipes;
  using JetBrains.Common.Util.Shell;
  using JetBrains.dotTrace.Home.Presentation.Models.Persistence;
  using JetBrains.Lifetimes;

  public class NetLineByLineUiState
  {
    public IDataController<bool> EnableInlining { get; }
    public IDataController<bool> HighAccuracy { get; }

    internal NetLineByLineUiState()
    {
    }

    [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
    internal NetLineByLineUiState(Lifetime lifetime, SettingsFileLive liveFile)
    {
      var key = liveFile.GetKey<NetLineByLineSettingsKey>();

      // Each controller reads and writes its property on this key for as long as lifetime lasts.
      EnableInlining = key.GetProperty(lifetime, key1 => key1.EnableInlining).ToDataController(lifetime);
      HighAccuracy = key.GetProperty(lifetime, key1 => key1.HighAccuracy).ToDataController(lifetime);
    }
  }
}
