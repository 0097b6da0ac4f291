/*
 * Selects each menu entry in turn and pumps the queued pipe work. It then checks the type of the
 * screen shown. A content menu item shows its lazily built data context, and any other entry is
 * itself the screen.
 */
using System.Linq;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.ContentMenu;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class MenuTests
  {
    [Fact]
    public void ChoosingAnItemShowsItsScreen()
    {
      using var home = new Home();
      var menu = home.Get<MenuModel>();
      Assert.IsType<DotTraceModeSwitchMenuItem>(menu.MenuItems[0]);
      Assert.Equal(new[] { typeof(DotTraceChangeModeViewModel), typeof(DotTraceRecentSnapshotListVm), typeof(DotTraceSettingsVm),
        typeof(DotTraceAboutVm), typeof(DotTraceTutorialsVm), typeof(OpenSnapshotVm) }, menu.MenuItems.Select((_, index) =>
      {
        menu.SelectedMenuItemIndex.Value = index;
        DataPipeDispatcher.Pump();
        // Item 0 is the mode switch, whose content is the change-mode screen.
        return ((menu.SelectedMenuItem.Value as IContentMenuItem)?.LazyDataContext.Value ?? menu.SelectedMenuItem.Value).GetType();
      }));
    }
  }
}
