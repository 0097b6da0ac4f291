// Stand-in for the profiler home host's menu item base classes (the host cannot be had here).
using System;
using System.Linq;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;

namespace JetBrains.Profiler.Home.Presentation.ViewModels
{
  /// <summary>
  /// Ids of the host's home menu items.
  /// </summary>
  public class HomeMenuItemConstants
  {
    public static readonly Guid ProfileId = new Guid("6f1c2a10-0000-4000-8000-000000000001");
    public static readonly Guid SnapshotsId = new Guid("6f1c2a10-0000-4000-8000-000000000002");
    public static readonly Guid SettingsId = new Guid("6f1c2a10-0000-4000-8000-000000000003");
    public static readonly Guid AboutId = new Guid("6f1c2a10-0000-4000-8000-000000000004");
    public static readonly Guid TutorialsId = new Guid("6f1c2a10-0000-4000-8000-000000000005");
  }

  /// <summary>
  /// A menu item whose screen is the item itself.
  /// </summary>
  public abstract class ContentMenuItemBase : IContentMenuItem
  {
    protected ContentMenuItemBase(IMenuItemActivator activator, IMenuItemInitializer initializer)
    {
      Activator = activator ?? throw new ArgumentNullException(nameof(activator));
      Initializer = initializer ?? throw new ArgumentNullException(nameof(initializer));
      LazyDataContext = DataProviders.CreateConst<object>(this).Publish();
    }

    public abstract Guid Id { get; }
    public abstract string DisplayName { get; }
    public string AccessKey { get; protected set; }
    public IMenuItemActivator Activator { get; }
    public IMenuItemInitializer Initializer { get; }
    public IDataNotifier<object> LazyDataContext { get; }
  }

  /// <summary>
  /// Switches the home menu by item id, through the menu model's selected index.
  /// </summary>
  public class MenuVm : IMenuVm
  {
    private readonly MenuModel myMenuModel;

    public MenuVm(MenuModel menuModel)
    {
      myMenuModel = menuModel ?? throw new ArgumentNullException(nameof(menuModel));
    }

    public bool NavigateTo(Guid menuItemId)
    {
      var index = myMenuModel.MenuItems.ToList().FindIndex(item => item is IContentMenuItem content && content.Id == menuItemId);
      if (index < 0)
        return false;
      myMenuModel.SelectedMenuItemIndex.Value = index;
      return true;
    }
  }
}
