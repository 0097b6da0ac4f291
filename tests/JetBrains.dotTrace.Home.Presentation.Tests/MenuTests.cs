using System.Linq;
using JetBrains.Profiler.Home.Presentation.Models;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class MenuTests
  {
    [Fact]
    public void MenuListsItemsInFixedOrder()
    {
      using var home = new Home();
      var menu = home.Get<MenuModel>();
      Assert.Equal(new[] { "Profile", "Snapshots", "Settings", "Help", "Tutorials", "Open Snapshot..." },
        menu.MenuItems.Select(item => item.DisplayName));
    }
  }
}
