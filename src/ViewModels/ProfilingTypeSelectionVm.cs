/*
 * Lets the user pick one of four profiling types and whether to collect from start, keeping both
 * in step with the options model and the saved UI state. A choice is written back as the model
 * object with the same ProfileType. A subscription on the model's type list keeps that selection
 * pointing into the current list while the lifetime lasts.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Help;
using JetBrains.Application.UI.Commands;
using JetBrains.Application.UI.Help;
using JetBrains.Common.Util.ViewModel;
using JetBrains.Common.Util.ViewModel.Commands;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Assets;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Util;

using JetBrains.Profiler.Home.Presentation.Common;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  [UsedImplicitly]
  public class ProfilingTypeSelectionVm : IViewModel, IProfilingTypeSelectionVm
  {
    public ProfilingTypeSelectionVm(
      Lifetime lifetime,
      [NotNull] DotTraceProfilingOptionsModel model,
      [NotNull] DotTraceProfilingUiState uiState,
      [NotNull] ShowOnlineHelpHandler showHelp)
    {
      if (model == null)
        throw new ArgumentNullException("model");

      if (uiState == null)
        throw new ArgumentNullException("uiState");

      if (showHelp == null)
        throw new ArgumentNullException("showHelp");

      // Built once per instance. Each entry gets a one-letter code and the model's live list of
      // types, and only the Timeline description depends on the operating system.
      ProfilingTypes = new[]
                         {
                           new ProfilingTypeVm(
                             ProfileType.Timeline, "t", 
                             model.ProfilingTypes,
                             "Timeline", 
                             PlatformUtil.IsRunningUnderWindows ? Strings.TimelineWinDescription : Strings.TimelineUnixDescription, 
                             ThemedIcons.ProfileTimeline),
                           new ProfilingTypeVm(
                             ProfileType.Sampling, "s",
                             model.ProfilingTypes,
                             "Sampling", 
                             Strings.SamplingWinDescription, 
                             ThemedIcons.ProfileSampling),
                           new ProfilingTypeVm(
                             ProfileType.Tracing, "i",
                             model.ProfilingTypes,
                             "Tracing",  
                             Strings.TracingWinDescription, 
                             ThemedIcons.ProfileTracing),
                           new ProfilingTypeVm(
                             ProfileType.LineByLine,
                             "l",
                             model.ProfilingTypes,
                             "Line-by-Line", 
                             Strings.LineByLineWinDescription, 
                             ThemedIcons.ProfileLineByLine)
                         };

      // showHelp is cast to IShowHelp, so the handler must implement it or running the command
      // throws.
      NavigateToHelpCommand = new SimpleCommand(() => ((IShowHelp) showHelp).ShowProductHelp(HelpId.RunningAndConfiguringDotTrace, "profiler"));

      // Maps the saved ProfileType to the list entry of that type, and maps back to the entry's
      // type, or to Timeline when the entry is null.
      var defaultProfilingType = uiState.SelectedProfileType.TransformToController(type => ProfilingTypes.FirstOrDefault(value => value.Type == type), value => value?.Type ?? ProfileType.Timeline, lifetime);
      // Reads follow the model's selection mapped by ProfileType, with null passed as the default.
      // User writes go to the callback below, and the saved UI state comes in through
      // defaultProfilingType.
      SelectedProfilingType = 
        model
          .SelectedProfilingType
          .TransformSafe(
            value => ProfilingTypes.FirstOrDefault(type => type.Type == value.Type),
            (ProfilingTypeVm)null)
          .PublishWriteableWithUiState(
            value =>
            {
              // Looks up the model object by ProfileType in the model's current list; when there
              // is no list yet or the choice is null, the write is dropped.
              var profilingTypes = model.ProfilingTypes.PeekValueOrDefault();
              if (value == null || profilingTypes == null)
                return;
              model.SelectedProfilingType.Value = profilingTypes.FirstOrDefault(type => type.Type == value.Type);
            },
            defaultProfilingType);

      // When neither the model nor the saved state gives a selection, Timeline, the first entry,
      // is chosen through the same write-back path.
      var selectedProfilingType = SelectedProfilingType;
      if (selectedProfilingType.Value == null)
        selectedProfilingType.Value = ProfilingTypes.FirstOrDefault();

      model.ProfilingTypes.SubscribeSafe(lifetime, types =>
      {
        if (types.Contains(model.SelectedProfilingType.Value))
          return;

        // With no selection at all, the list's first type is taken, which is null for an empty
        // list.
        if (model.SelectedProfilingType.Value == null)
          model.SelectedProfilingType.Value = types.FirstOrDefault();

        // A new list may hold fresh objects for the same kinds. The one matching the old
        // selection's ProfileType replaces it, and the old value stays if none matches.
        var lastType = types.FirstOrDefault(type => type.Type == model.SelectedProfilingType.Value.Type);
        if (lastType != null)
          model.SelectedProfilingType.Value = lastType;
      });

      // Writes go straight to the model's CollectFromStart; true is passed as the default
      // alongside the saved UI state.
      CollectFromStart =
        model
          .CollectFromStart
          .PublishWriteableWithUiState(
            v => model.CollectFromStart.Value = v,
            uiState.CollectFromStart,
            true);
    }

    #region Public members

    public System.Collections.Generic.IEnumerable<ProfilingTypeVm> ProfilingTypes { get; }

    public IWriteableDataNotifier<ProfilingTypeVm> SelectedProfilingType { get; }

    public IWriteableDataNotifier<bool> CollectFromStart { get; }

    public System.Windows.Input.ICommand NavigateToHelpCommand { get; }

    #endregion
  }
}
