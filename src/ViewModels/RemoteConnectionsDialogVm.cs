/*
 * Backs the remote connections dialog with one command that opens the console-profiler help page
 * in the default handler.
 */
using System.Diagnostics;
using System.Windows.Input;
using JetBrains.Annotations;
using JetBrains.Application.Communication;
using JetBrains.Application.UI.Commands;
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class RemoteConnectionsDialogVm : IViewModel
  {
    private const string LearnAboutDtUrl =
      "https://help.example/profiler/Profile_ASP_Web_Site.html#profiling-via-console-tools";
    
    public RemoteConnectionsDialogVm([CanBeNull] IJetBrainsResourceMappingProvider resourceMappingProvider)
    {
      LearnMoreAboutConsoleProfilerCommand = new DelegateCommand(() =>
      {
        // A null mapping provider, or a null mapped result, falls back to the unmapped address.
        // UseShellExecute lets the OS open the address in its default handler.
        Process.Start(new ProcessStartInfo(resourceMappingProvider?.Map(LearnAboutDtUrl) ?? LearnAboutDtUrl) { UseShellExecute = true });
      });
    }

    public ICommand LearnMoreAboutConsoleProfilerCommand { get; }
  }
}
