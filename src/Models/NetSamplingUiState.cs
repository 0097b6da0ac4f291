/*
 * Exposes the sampling-mode stack-walk option as a controller bound to its settings key. The
 * parameterless constructor, used for the file-less null state, leaves it null.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models
{
  using System.Diagnostics.CodeAnalysis;
  using JetBrains.Common.Util.DataPipes;
  using JetBrains.Common.Util.Shell;
  using JetBrains.dotTrace.Home.Presentation.Models.Persistence;
  using JetBrains.Lifetimes;

  public class NetSamplingUiState
  {
    public IDataController<bool> UseStackWalkSyncOnWindows { get; set; }

    internal NetSamplingUiState()
    {
    }

    [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
    internal NetSamplingUiState(Lifetime lifetime, SettingsFileLive liveFile)
    {
      var key = liveFile.GetKey<NetSamplingSettingsKey>();
      UseStackWalkSyncOnWindows = key.GetProperty(lifetime, key1 => key1.UseStackWalkSyncOnWindows).ToDataController(lifetime);
    }

  }
}
