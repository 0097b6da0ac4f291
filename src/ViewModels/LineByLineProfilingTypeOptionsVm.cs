/*
 * Holds the options for .NET line-by-line profiling. Its two toggles are bound to both the model
 * and the saved UI state. Two commands open modal dialogs for editing the symbol search policy and
 * the code filters, and each dialog gets the host provider and the model.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.UI.Commands;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Common;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class LineByLineProfilingTypeOptionsVm : IProfilingTypeOptionsVm
  {
    /// <summary>
    /// Kept for the command handlers, which run after construction and nest each dialog's lifetime
    /// inside this one.
    /// </summary>
    private readonly Lifetime myLifetime;
    [NotNull] private readonly IDialogService myDialogService;
    [NotNull] private readonly NetLineByLineProfilingType myModel;
    [NotNull] private readonly IDataProvider<IHost> myHost;

    public LineByLineProfilingTypeOptionsVm(
      Lifetime lifetime, [NotNull] IDialogService dialogService, [NotNull] NetLineByLineProfilingType model, [NotNull] IDataProvider<IHost> host, NetLineByLineUiState uiState)
    {
      if (model == null)
        throw new ArgumentNullException(nameof(model));
      if (host == null)
        throw new ArgumentNullException(nameof(host));

      myLifetime = lifetime;
      myDialogService = dialogService;
      myModel = model;
      myHost = host;

      // Each toggle combines the model value with its UI state entry for this lifetime and is
      // published as a writable notifier for binding.
      EnableInlining = model.EnableInlining.InjectUiState(uiState.EnableInlining, lifetime).PublishWriteable();
      HighAccuracy = model.HighAccuracy.InjectUiState(uiState.HighAccuracy, lifetime).PublishWriteable();
      
      EditSymbolSearchPolicyCommand = new DelegateCommand(OnEditSymbolSearchPolicy);
      EditFiltersCommand = new DelegateCommand(OnEditFilters);
    }

    public DelegateCommand EditSymbolSearchPolicyCommand { get; }
    public DelegateCommand EditFiltersCommand { get; }

    public IWriteableDataNotifier<bool> EnableInlining { get; }
    public IWriteableDataNotifier<bool> HighAccuracy { get; }

    private async void OnEditSymbolSearchPolicy()
    {
      // The nested lifetime bounds the dialog, so it ends no later than this view model. The edit
      // view model receives both the window lifetime and the outer lifetime.
      var window = myLifetime.NestedLifetime();

      var vm = new EditSymbolSearchPolicyVm(window.Lifetime, myLifetime, myHost, myModel);
      await myDialogService.ShowAsync<EditSymbolSearchPolicyVm>(window);
    }

    private async void OnEditFilters()
    {
      // Same pattern as the symbol search dialog: a nested window lifetime, the host provider and
      // the model it edits.
      var window = myLifetime.NestedLifetime();

      var vm = new EditCodeFiltersListVm(window.Lifetime, myLifetime, myHost, myModel);
      await myDialogService.ShowAsync<EditCodeFiltersListVm>(window);
    }
  }
}
