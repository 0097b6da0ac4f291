/*
 * Tests how the entry point mode (the picker, General, Unity or Unreal) drives the home screen:
 * picking a mode and keeping it across a restart, which mode the options default to, which
 * descriptor and profiling types follow the selected mode, how a selected profiling type is
 * corrected for a mode, and how template filters and running-process options depend on it. All and
 * FixedMode are small fakes that let the models be built directly from a list of descriptors and a
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using Xunit;
using Mode = JetBrains.dotTrace.Home.Presentation.Models.EntryPoint.EntryPointMode;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  /// <summary>
  /// Serves the given items as the registered instances in the order passed, so descriptors[1] in a
  /// test is the descriptor of the second mode given.
  /// </summary>
  internal class All<T> : List<T>, IAllRegisteredInstances<T>
  {
    public All(params T[] items) : base(items) { }
  }

  /// <summary>
  /// A mode model that starts in General unless told otherwise and changes only through ChangeMode.
  /// </summary>
  internal class FixedMode : IEntryPointModeModel
  {
    private readonly IDataController<Mode> myMode;
    public FixedMode(Mode mode = Mode.General) => myMode = DataProviders.Create(mode);
    public IDataProvider<Mode> EntryPointMode => myMode;
    public void ChangeMode(Mode mode) => myMode.Value = mode;
  }

  public class EntryPointTests
  {
    /// <summary>
    /// The tests read the screen through the first menu item's data context, reading it again after
    /// each change to see which view model it holds now.
    /// </summary>
    private static object Screen(Home home) => ((IContentMenuItem) home.Get<MenuModel>().MenuItems[0]).LazyDataContext.Value;

    /// <summary>
    /// Any mode not named in the switch, here Unreal, gets the Unreal descriptor.
    /// </summary>
    private static All<IEntryPointDescriptor> Descriptors(params Mode[] modes) => new All<IEntryPointDescriptor>(modes.Select(mode => mode switch
    {
      Mode.NotSelected => new ChangeModeDescriptor(),
      Mode.General => new GeneralModeDescriptor(),
      Mode.Unity => (IEntryPointDescriptor) new UnityModeDescriptor(),
      _ => new UnrealModeDescriptor()
    }).ToArray());

    [Fact]
    public void PickedModeShowsItsScreenSurvivesRestartAndChangeModeReturnsToPicker()
    {
      using var first = new Home();
      var modes = Assert.IsType<DotTraceChangeModeViewModel>(Screen(first)).Modes.Cast<DotTraceChangeModeElementViewModel>().ToList();
      var names = OperatingSystem.IsWindows() ? new[] { "General", "Unity", "Unreal" } : new[] { "General", "Unity" };
      Assert.Equal(names, modes.Select(m => ((DotTraceChangeModeElementContentViewModel) m.Content).ModeName));
      // modes[1] is Unity in both name lists, so this picks the Unity mode.
      modes[1].Command.Execute(null);
      Assert.IsType<UnityProfilingVm>(Assert.IsType<TopLevelProfilingVm>(Screen(first)).MainContent);
      // The first Home is disposed before the second opens the same folder, so the second Home can
      // learn the Unity choice only from what the first one left in that folder.
      first.Dispose();
      using var home = new Home(first.Folder);
      var footer = (DotTraceModeSwitchFooterViewModel) home.Get<IFooterBar>();
      Assert.Equal("Unity", footer.ModeName.Value);
      Assert.IsType<TopLevelProfilingVm>(Screen(home));
      // Index 2 is set first, so the check below shows that the change-mode command resets the
      // menu selection to 0.
      home.Get<MenuModel>().SelectedMenuItemIndex.Value = 2;
      footer.ChangeModeCommand.Execute(null);
      Assert.Equal(0, home.Get<MenuModel>().SelectedMenuItemIndex.Value);
      Assert.IsType<DotTraceChangeModeViewModel>(Screen(home));
      home.Get<IEntryPointModeModel>().ChangeMode(Mode.General);
      Assert.IsType<ProfilingVm>(Screen(home));
    }

    [Theory]
    [InlineData(new[] { Mode.NotSelected, Mode.Unity }, Mode.Unity, false)]
    [InlineData(new[] { Mode.NotSelected, Mode.General, Mode.Unity }, Mode.NotSelected, true)]
    public void OptionsDefaultToTheOnlyModeOrToThePicker(Mode[] modes, Mode defaultMode, bool moreThanOne)
    {
      var options = new EntryPointModeOptions(Descriptors(modes));
      Assert.Equal(defaultMode, options.DefaultMode);
      Assert.Equal(moreThanOne, options.MoreThanOneNotEmptyModeSupported);
      // The picker counts as supported only when more than one real mode exists; with Unity alone,
      // Unity itself is the default.
      Assert.Equal(moreThanOne, options.IsModeSupported(Mode.NotSelected));
      Assert.True(options.IsModeSupported(Mode.Unity));
      Assert.False(options.IsModeSupported(Mode.Unreal));
      // A set holding only the picker has no real mode and is rejected at construction.
      Assert.Throws<InvalidOperationException>(() => new EntryPointModeOptions(Descriptors(Mode.NotSelected)));
    }

    [Fact]
    public void DescriptorAndSupportedTypesFollowTheModeAndThrowForUnknownOrDuplicateModes()
    {
      var model = new FixedMode();
      var descriptors = Descriptors(Mode.General, Mode.Unity);
      var selected = new SelectedEntryPointModeDescriptor(model, descriptors);
      var supported = new SupportedProfilingTypes(descriptors, new DotTraceUnixProfilingConfiguration(), selected);
      Assert.False(supported.TryGetSupportedTypes(Mode.General, out _));
      Assert.True(supported.TryGetSupportedTypes(Mode.Unity, out var unity));
      Assert.IsType<MonoUnixTimelineProfilingType>(Assert.Single(unity));
      // While the mode model is still at General, SupportedModes is null; once the mode switches
      // it becomes the same list that Unity gave above.
      Assert.Null(supported.SupportedModes.Value);
      model.ChangeMode(Mode.Unity);
      Assert.Same(descriptors[1], selected.Provider.Value);
      Assert.Same(unity, supported.SupportedModes.Value);
      // A mode with no descriptor throws only when Provider.Value is read, whereas duplicate modes
      // are already rejected by both constructors.
      Assert.Throws<InvalidOperationException>(() => new SelectedEntryPointModeDescriptor(new FixedMode(Mode.Unreal), descriptors).Provider.Value);
      Assert.Throws<ArgumentException>(() => new SelectedEntryPointModeDescriptor(model, Descriptors(Mode.Unity, Mode.Unity)));
      Assert.Throws<ArgumentException>(() => new SupportedProfilingTypes(Descriptors(Mode.Unity, Mode.Unity), new DotTraceUnixProfilingConfiguration(), selected));
    }

    [Fact]
    public void StateFixerMovesAnUnsupportedTypeToTheModesFirstAndLeavesGeneralAlone()
    {
      using var home = new Home();
      var model = home.Get<DotTraceProfilingOptionsModel>();
      // ElementAt(1) takes the configuration's second profiling type; General keeps it, while
      // Unity replaces it with the first type Unity supports.
      var sampling = model.SelectedProfilingType.Value = home.Get<IDotTraceProfilingConfiguration>().GetProfilingTypes(null).ElementAt(1);
      home.Get<EntryPointStateFixer>().ApplyEntryPoint(new GeneralModeDescriptor());
      Assert.Same(sampling, model.SelectedProfilingType.Value);
      home.Get<EntryPointStateFixer>().ApplyEntryPoint(new UnityModeDescriptor());
      home.Get<ISupportedProfilingTypes>().TryGetSupportedTypes(Mode.Unity, out var unity);
      Assert.Same(unity.First(), model.SelectedProfilingType.Value);
    }

    [Theory]
    [InlineData(Mode.General, true, true, false)]
    [InlineData(Mode.Unreal, false, false, true)]
    public void TemplateFilterAndRunningProcessesFollowTheMode(Mode mode, bool standalone, bool createTemplate, bool forceNative)
    {
      var selected = new SelectedEntryPointModeDescriptor(new FixedMode(mode), Descriptors(Mode.General, Mode.Unity, Mode.Unreal));
      // In the General case the standalone template is allowed, creating a template from a running
      // process is supported and native processes are not forced; in the Unreal case all three
      // flip and Unity templates are filtered out.
      var filter = new EntryPointModeProfilingTemplateFilterContainer(selected).Provider.Value;
      Assert.Equal(standalone, filter.IsAllowed(typeof(StandaloneProfilingTemplate)));
      Assert.Equal(mode != Mode.Unreal, filter.IsAllowed(typeof(UnityProfilingTemplate)));
      Assert.Equal(createTemplate, new EntryPointRunningProcessCommand(selected).CreateTemplateSupported.Value);
      Assert.Equal(forceNative, new RunningProcessesModeController(selected).ForceShowNativeProcesses.Value);
    }
  }
}
