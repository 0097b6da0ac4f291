/*
 * Exposes the Tutorials page of the home menu. It passes through the tutorial list and the
 * general-help command from the injected manager.
 */
namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Input;
  using Annotations;
  using JetBrains.dotTrace.Home.Presentation.Services;
  using JetBrains.Profiler.Resources;
  using JetBrains.Profiler.Home.Presentation.Services;
  using JetBrains.Profiler.Home.Presentation.ViewModels;

  /// <summary>
  /// Represents a view-model of a dotTrace's Tutorial home page.
  /// </summary>
  public class DotTraceTutorialsVm : ContentMenuItemBase, IViewModel
  {
    private readonly ITutorialManager myTutorialManager;

    public DotTraceTutorialsVm([NotNull] ITutorialManager tutorialManager)
      : base(new MenuItemActivator(), new MenuItemInitializer())
    {
      // A null manager is rejected here because both public members dereference it on every read.
      myTutorialManager = tutorialManager ?? throw new ArgumentNullException(nameof(tutorialManager));

      AccessKey = "fu";
    }

    public override Guid Id => HomeMenuItemConstants.TutorialsId;

    public override string DisplayName => UITexts.HomeMenuItem_Tutorials;

    /// <summary>
    /// Read from the manager on each access rather than cached, so the view sees whatever the
    /// manager currently holds.
    /// </summary>
    public IEnumerable<object> Tutorials => myTutorialManager.Tutorials;

    public ICommand NavigateToGeneralHelpCommand => myTutorialManager.NavigateToGeneralHelpCommand;
  }
}
