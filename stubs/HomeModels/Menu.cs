// Stand-in for the profiler home host's menu: items, their activation and the selected item (the host cannot be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.Profiler.Home.Presentation.Services
{
  public interface IMenuItem
  {
    string DisplayName { get; }
    string AccessKey { get; }
  }

  public interface IMenuProvider
  {
    IEnumerable<IMenuItem> GetMenuItems();
  }

  /// <summary>
  /// Tells an item whether its screen is the one shown.
  /// </summary>
  public interface IMenuItemActivator
  {
    IDataProvider<bool> IsActive { get; }
    void Activate();
    void Deactivate();
  }

  public class MenuItemActivator : IMenuItemActivator
  {
    private readonly IDataController<bool> myIsActive = DataProviders.Create(false);

    public IDataProvider<bool> IsActive => myIsActive;
    public void Activate() => myIsActive.Value = true;
    public void Deactivate() => myIsActive.Value = false;
  }

  /// <summary>
  /// Set once, when an item's screen is first shown.
  /// </summary>
  public interface IMenuItemInitializer
  {
    void Initialize();
  }

  /// <summary>
  /// A console screen needs nothing prepared before it is first shown.
  /// </summary>
  public class MenuItemInitializer : IMenuItemInitializer
  {
    public void Initialize()
    {
    }
  }
}

namespace JetBrains.Profiler.Home.Presentation.Models
{
  /// <summary>
  /// The home menu: the provider's items and the selected one; selecting an item with a screen
  /// initializes and activates it and deactivates the previous one.
  /// </summary>
  public class MenuModel
  {
    public MenuModel(Lifetime lifetime, [NotNull] IMenuProvider menuProvider)
    {
      if (menuProvider == null) throw new ArgumentNullException(nameof(menuProvider));

      MenuItems = menuProvider.GetMenuItems().ToList();
      SelectedMenuItemIndex = DataProviders.Create(0);
      SelectedMenuItem = SelectedMenuItemIndex.Transform(index => index >= 0 && index < MenuItems.Count ? MenuItems[index] : null);

      IContentMenuItem active = null;
      SelectedMenuItem.Subscribe(lifetime, item =>
      {
        active?.Activator?.Deactivate();
        active = item as IContentMenuItem;
        active?.Initializer?.Initialize();
        active?.Activator?.Activate();
      });
    }

    public IReadOnlyList<IMenuItem> MenuItems { get; }
    public IDataController<int> SelectedMenuItemIndex { get; }
    public IDataProvider<IMenuItem> SelectedMenuItem { get; }
  }
}
