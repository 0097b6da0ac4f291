/*
 * Builds the Help view model for the home menu, which exposes the about box, the feedback and
 * bug-report dialogs, general help, the usage-statistics toggle and license text to the view. The
 * constructor wires every command and data notifier once; the commands keep the injected services
 * in their closures. Those services are used only when a command runs, so they must outlive the
 * view model. The view model itself keeps only the tutorial manager as a field, because general
 * help is forwarded to it on each read.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Environment.Helpers;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.JetBrainsShared;
using JetBrains.Application.License2;
using JetBrains.Application.Settings;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.StdApplicationUI.About;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Help.Feedback;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Services;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Resources;
using JetBrains.UI.ActionSystem.Actions;
using JetBrains.UI.Feedback;
using JetBrains.UsageStatistics;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels;

public class DotTraceAboutVm : ContentMenuItemBase, IViewModel
{
  private readonly ITutorialManager myTutorialManager;

  public DotTraceAboutVm(
    Lifetime lifetime,
    [NotNull] IActionManager actionManager,
    [NotNull] ProductConfigurations productConfigurations,
    [NotNull] AboutBox aboutBox,
    [NotNull] ILicense2CheckComponent license2CheckComponent,
    [NotNull] ITutorialManager tutorialManager,
    [NotNull] IWindowBranding branding,
    [NotNull] ISettingsStore settingsStore,
    [NotNull] FeedbackPartsContainer feedbackParts,
    [CanBeNull] IMainWindow mainWindow,
    [CanBeNull] IFeedbackCenterHostFactory feedbackFactory)
    : base(new MenuItemActivator(), (IMenuItemInitializer) new MenuItemInitializer())
  {
    // Dependencies captured by the command closures are checked here so a null fails at
    // construction and not on a click. mainWindow and feedbackFactory may be null.
    if (aboutBox == null)
      throw new ArgumentNullException(nameof (aboutBox));
    if (license2CheckComponent == null)
      throw new ArgumentNullException(nameof (license2CheckComponent));
    if (branding == null)
      throw new ArgumentNullException(nameof (branding));
    if (settingsStore == null)
      throw new ArgumentNullException(nameof (settingsStore));
    if (feedbackParts == null)
      throw new ArgumentNullException(nameof (feedbackParts));
    this.AccessKey = "fi";
    this.myTutorialManager = tutorialManager ?? throw new ArgumentNullException(nameof (tutorialManager));
    // Binds application-wide settings for this lifetime and turns the SendActivityLogs value into
    // a data controller, so the binding ends when the lifetime ends.
    IDataController<bool> f = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide, BindToContextFlags.None).GetValueProperty<FeedbackSettings, bool>(lifetime, (System.Linq.Expressions.Expression<Func<FeedbackSettings, bool>>) (s => s.SendActivityLogs), (System.Collections.Generic.IDictionary<SettingsKey, object>) null).ToDataController<bool>(lifetime);
    // The writeable notifier is published from the settings-backed controller, so the view reads
    // the usage-statistics toggle from the SendActivityLogs setting.
    this.EnableUsageStatistics = f.PublishWriteable<bool>();
    // Advanced info starts hidden and is held only in memory.
    this.ShowAdvancedInfo = DataProviders.Create<bool>(false).PublishWriteable<bool>();
    // License text is read once here. The published notifier keeps that snapshot and is not
    // refreshed by this class.
    IDataController<System.Collections.Generic.IEnumerable<string>> l = DataProviders.Create<System.Collections.Generic.IEnumerable<string>>(license2CheckComponent.GetValidLicensePresentation());
    this.LicensesPresentation = l.Publish<System.Collections.Generic.IEnumerable<string>>();
    this.ShowAboutBoxCommand = (ICommand) new Application.UI.Commands.DelegateCommand((Action) (() => aboutBox.Show()));
    this.IsInternalMode = productConfigurations.IsInternalMode();
    // Runs DumpDataAccessAction through the action manager's guarded execution, under the view
    // model's lifetime.
    this.DumpAccessDataCommand = (ICommand) new Application.UI.Commands.DelegateCommand((Action) (() => actionManager.ExecuteActionGuarded<DumpDataAccessAction>(lifetime)));
    this.SubmitFeedbackCommand = (ICommand) new Application.UI.Commands.DelegateCommand((Action) (() =>
    {
      // Without a feedback host factory the command returns without doing anything. The same holds
      // for the bug-report command below.
      if (feedbackFactory == null)
        return;
      SubmitAction.OpenForFeedback(feedbackFactory, branding, mainWindow, feedbackParts, settingsStore);
    }));
    this.ReportBugCommand = (ICommand) new Application.UI.Commands.DelegateCommand((Action) (() =>
    {
      if (feedbackFactory == null)
        return;
      SubmitAction.OpenForBugReport(feedbackFactory, branding, mainWindow, feedbackParts, settingsStore);
    }));
  }

  public override Guid Id => HomeMenuItemConstants.AboutId;

  public override string DisplayName => UITexts.HomeMenuItem_Help;

  public ICommand ShowAboutBoxCommand { get; }

  public bool IsInternalMode { get; }

  public ICommand DumpAccessDataCommand { get; }

  public ICommand SubmitFeedbackCommand { get; }

  public ICommand ReportBugCommand { get; }

  /// <summary>
  /// Read from the tutorial manager on every access instead of being cached.
  /// </summary>
  public ICommand NavigateToGeneralHelpCommand => this.myTutorialManager.NavigateToGeneralHelpCommand;

  public IWriteableDataNotifier<bool> EnableUsageStatistics { get; }

  public IWriteableDataNotifier<bool> ShowAdvancedInfo { get; }

  public IDataNotifier<System.Collections.Generic.IEnumerable<string>> LicensesPresentation { get; }
}
