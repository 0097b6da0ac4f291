/*
 * Exposes the symbol path editing command for binding; the internal setter lets other classes in
 * the assembly replace it after construction.
 */
using JetBrains.Application.UI.Commands;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class SymbolFilesVm
  {
    public SymbolFilesVm(DelegateCommand editSymbolPathsCommand)
    {
      EditSymbolPathsCommand = editSymbolPathsCommand;
    }

    public DelegateCommand EditSymbolPathsCommand { get; internal set; }
  }
}
