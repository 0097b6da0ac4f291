/*
 * Adds the symbol path editor to the timeline options for native profiling types. The constructor
 * keeps the lifetime, dialog service and model. It then replaces the base class's empty command
 * with one that runs OnEditSymbolServers. That handler shows a dialog seeded with the model's
 * current symbol paths and writes the edited paths back to the model only when the user confirms.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.UI.Commands;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler;
using JetBrains.Profiler.Host;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.Profiler.Home.Presentation.Common;
using JetBrains.Profiler.Home.Presentation.Common.Controls;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public abstract class TimelineNativeProfilingTypeOptionsVm : TimelineProfilingTypeOptionsBaseVm
  {
    private readonly Lifetime myLifetime;

    [NotNull]
    private readonly IDialogService myDialogService;

    [NotNull]
    private readonly NativeTimelineProfilingType myModel;

    [NotNull]
    private readonly IDataProvider<IHost> myHost;

    protected TimelineNativeProfilingTypeOptionsVm(Lifetime lifetime,
                                                   [NotNull] IDialogService dialogService,
                                                   [NotNull] NativeTimelineProfilingType model,
                                                   IDataProvider<IHost> host,
                                                   TimelineUiStateBase uiState,
                                                   [NotNull] IDataProvider<bool> isCollectNativeAllocationsEnabled,
                                                   [NotNull] IDataProvider<string> isCollectNativeAllocationsEnabledTooltip)
      : base(lifetime, model, uiState, isCollectNativeAllocationsEnabled, isCollectNativeAllocationsEnabledTooltip)
    {
      if (dialogService == null)
        throw new ArgumentNullException("dialogService");

      if (model == null)
        throw new ArgumentNullException("model");

      // Kept because OnEditSymbolServers runs later, each time the command executes, and needs
      // them; the lifetime is the parent of every dialog run.
      myLifetime = lifetime;
      myDialogService = dialogService;
      myModel = model;
      myHost = host;

      // Must come after the base constructor, which creates SymbolFiles with a null command; this
      // assignment replaces it.
      SymbolFiles.EditSymbolPathsCommand = new DelegateCommand(OnEditSymbolServers);
    }

    #region Private members

    /// <summary>
    /// Each dialog run gets its own lifetime nested in the view model's, so the dialog and its view
    /// model end with the owner at the latest, and with the run itself once the dialog is answered.
    /// </summary>
    private async void OnEditSymbolServers()
    {
      using var symbolPathsLifetimeDefinition = new LifetimeDefinition(myLifetime);
      var lifetime = symbolPathsLifetimeDefinition.Lifetime;

      // Reads the paths at the moment the command runs and hands them to a new editor view model
      // for this run only.
      var symbolPaths = myModel.SymbolPaths.Value;
      var symbolPathsVm = new SymbolPathsVm(myDialogService, symbolPaths);

      var dialogVm = myDialogService.ShowDialogAsync(lifetime, Strings.SymbolPathsTitle, symbolPathsVm, Strings.OkButton, Strings.CancelButton);
      
      // Awaiting hands control back until the dialog closes; on Cancel or any other non-OK result
      // the model is left as it was.
      var result = await dialogVm;
      if (!result.IsOk)
        return;

      // Reached only after OK; the edited paths replace the model's value as a whole.
      myModel.SymbolPaths.Value = symbolPathsVm.GetSymbolPaths();
    }

    #endregion
  }
}
