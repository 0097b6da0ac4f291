/*
 * Tests the profiling options of the standalone template. Per-type option view models are cached
 * within one Home, and the values chosen come back in a second Home over the same folder. Windows
 * sampling and timeline options are seeded from the profiling UI state and write back to it. The
 * meter kind follows the selected type's meter list. Symbol paths keep null apart from the empty
 * string in settings, and the symbol-path editor adds folders and servers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Features.Settings;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Windows.Info;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class OptionsTests
  {
    /// <summary>
    /// Opens the profiling screen for a standalone template and returns its advanced block; the
    /// type selector comes out through types.
    /// </summary>
    private static DotTraceProfileAdvancedOptionsBlockVm Block(Home home, out ProfilingTypeSelectionVm types)
    {
      var screen = Profile.Screen(home, new StandaloneProfilingTemplate());
      types = Profile.Types(screen);
      return ((DotTraceProfileAllOptionsVm) screen.Options).AdvancedBlock;
    }

    /// <summary>
    /// The options object for the currently selected type; it changes with each selection.
    /// </summary>
    private static object TypeOptions(DotTraceProfileAdvancedOptionsBlockVm block) => ((ProfilingAdvancedOptionsVm) block.AdvancedOptions).ProfilingTypeOptions.Value;

    [Fact]
    public void OptionsAreCachedPerTypeAndComeBackAfterRestart()
    {
      using var first = new Home();
      var block = Block(first, out var types);
      // Index 2 is tracing, given the Timeline, Sampling, Tracing, LineByLine order checked in
      // ProfilingTypeTests.
      types.SelectedProfilingType.Value = types.ProfilingTypes.ElementAt(2);
      var tracing = (TracingProfilingTypeOptionsVmBase) TypeOptions(block);
      tracing.EnableInlining.Value = false;
      tracing.HighAccuracy.Value = true;
      block.IsApiMode.Value = true;
      types.SelectedProfilingType.Value = types.ProfilingTypes.ElementAt(3);
      Assert.IsAssignableFrom<LineByLineProfilingTypeOptionsVmBase>(TypeOptions(block));
      // Returning to tracing must give back the same instance, so the changes above survive
      // switching types.
      types.SelectedProfilingType.Value = types.ProfilingTypes.ElementAt(2);
      Assert.Same(tracing, TypeOptions(block));
      first.Dispose();
      // Reusing the folder with a new lifetime acts as a restart; the values checked below must
      // have been written to disk.
      using var home = new Home(first.Folder);
      block = Block(home, out _);
      Assert.False(((TracingProfilingTypeOptionsVmBase) TypeOptions(block)).EnableInlining.Value);
      // HighAccuracy is read from the model's selected type, so this also requires tracing to be
      // the restored selection.
      Assert.True(((NetTracingProfilingTypeBase) home.Get<DotTraceProfilingOptionsModel>().SelectedProfilingType.Value).HighAccuracy.Value);
      Assert.True(block.IsApiMode.Value);
    }

    [Fact]
    public void WindowsSamplingAndTimelineOptionsAreSeededFromAndWrittenToTheUiState()
    {
      using var first = new Home();
      var (sampling, timeline) = WindowsOptions(first);
      sampling.UseStackWalkSyncOnWindows.Value = true;
      timeline.SamplingRate.Value = 5000;
      timeline.NativeAllocations.CollectNativeAllocations.Value = true;
      timeline.CollectMore.CollectDebugOutput.Value = false;
      first.Dispose();
      // New view models over newly loaded state must show the written values, so each change
      // reached the state that is saved.
      using var home = new Home(first.Folder);
      (sampling, timeline) = WindowsOptions(home);
      Assert.True(sampling.UseStackWalkSyncOnWindows.Value);
      Assert.Equal(5000, timeline.SamplingRate.Value);
      Assert.True(timeline.NativeAllocations.CollectNativeAllocations.Value);
      Assert.False(timeline.CollectMore.CollectDebugOutput.Value);
    }

    private static (SamplingWinProfilingTypeOptionsVm, TimelineWinProfilingTypeOptionsVm) WindowsOptions(Home home)
    {
      var lifetime = home.Get<Lifetime>();
      var state = home.Get<DotTraceProfilingUiState>();
      // The sampling view model uses the shared Instance cast to its Windows type, while the
      // timeline model is built here with the product settings.
      var model = new NetWinTimelineProfilingType(lifetime, home.Get<DotTraceProfilerProductSettings>());
      return (new SamplingWinProfilingTypeOptionsVm(lifetime, (NetWinSamplingProfilingType) NetWinSamplingProfilingType.Instance, state.NetSamplingState),
        new TimelineWinProfilingTypeOptionsVm(lifetime, model, state.NetTimeLineState, home.Get<IHostProvider>().Provider, home.Get<IDialogService>()));
    }

    [Fact]
    public void MeterKindKeepsAListedChoiceFallsToNoneAndComesBackWhenListedAgain()
    {
      using var home = new Home();
      var options = Block(home, out var types).AdvancedOptions;
      var model = home.Get<DotTraceProfilingOptionsModel>();
      // Pump lets the model's meter kind follow the new type before the caller asserts.
      void Choose(int index)
      {
        types.SelectedProfilingType.Value = types.ProfilingTypes.ElementAt(index);
        DataPipeDispatcher.Pump();
      }
      // Index 1 is sampling and index 2 is tracing; on tracing the model's kind is CpuTime.
      Choose(1);
      Choose(2);
      Assert.Equal(MeterKind.CpuTime, model.SelectedMeterKind.Value);
      Choose(3);
      // CpuTrackLoss is chosen on line-by-line. After a switch to sampling the model shows None,
      // and returning to line-by-line restores CpuTrackLoss, so the choice is remembered apart
      // from the model's value.
      options.SelectedMeterKind.Value = MeterKind.CpuTrackLoss;
      Choose(1);
      Assert.Equal(MeterKind.None, model.SelectedMeterKind.Value);
      Choose(3);
      Assert.Equal(MeterKind.CpuTrackLoss, options.SelectedMeterKind.Value);
    }

    /// <summary>
    /// A Unix configuration whose only meter list, the Sampling one, is null.
    /// </summary>
    private class NoMeterList : DotTraceUnixProfilingConfiguration
    {
      public NoMeterList() => MeterKinds = new Dictionary<ProfileType, IEnumerable<MeterKind>> { { ProfileType.Sampling, null } };
    }

    [Fact]
    public void MeterKindShowsNoneWhileTheTypeHasNoMeterList()
    {
      using var home = new Home();
      var model = Profile.Model(home, new NoMeterList(), null);
      var options = new ProfilingAdvancedOptionsVm(Lifetime.Eternal, home.Get<IDialogService>(), home.Get<IAsyncCommonFileDialogs>(), model,
        home.Get<IHostProvider>().Provider, home.Get<DotTraceProfilingUiState>(), home.Get<DotTraceProfilerProductSettings>(), null, null);
      // Selecting Unix sampling makes the options read the null list; the test expects None rather
      // than an exception.
      model.SelectedProfilingType.Value = NetUnixSamplingProfilingType.Instance;
      DataPipeDispatcher.Pump();
      Assert.Equal(MeterKind.None, options.SelectedMeterKind.Value);
    }

    [Theory]
    [InlineData(null, "")]
    [InlineData("", "<#empty#>")]
    [InlineData("a;b", "a;b")]
    public void SymbolPathsKeepTheUnsetAndTheEmptyListApart(string shown, string stored)
    {
      using var home = new Home();
      var lifetime = home.Get<Lifetime>();
      var settings = home.Get<DotTraceProfilerProductSettings>();
      // Worked values: null is stored as "", "" is stored as "<#empty#>", and "a;b" is stored
      // unchanged.
      new NetWinTimelineProfilingType(lifetime, settings).SymbolPaths.Value = shown;
      Assert.Equal(stored, settings.BindToContextLive(lifetime).GetValueProperty(lifetime, (SymbolPathsSettingsKey s) => s.SymbolPaths).Value);
      // Reading through the Unreal timeline type gives back the shown value, so both types share
      // the same settings key.
      Assert.Equal(shown, new UnrealWinTimelineProfilingType(lifetime, settings).SymbolPaths.Value);
    }

    private class FolderDialog : IDialogService
    {
      public string Answer;
      public Task<string> ShowOpenFolderDialog() => Task.FromResult(Answer);
      public Task<string> ShowOpenFileDialog(string initialDirectory, OpenFileDialogOptions options) => throw new NotSupportedException();
      public Task<DialogResult> ShowDialogAsync(Lifetime lifetime, string title, object content, string okText, string cancelText) => throw new NotSupportedException();
      public Task<bool> ShowContentDialog<TContent>(TContent content, object owner, DialogOptions options) => throw new NotSupportedException();
      public Task<bool> ShowAsync<TContent>(TContent content) => throw new NotSupportedException();
    }

    [Fact]
    public void SymbolPathsAddAnExistingFolderOrAServerAndResetToDefault()
    {
      var dialog = new FolderDialog();
      var vm = new SymbolPathsVm(dialog, "");
      var folder = Path.Combine(Path.GetTempPath(), "home-tests-" + Guid.NewGuid().ToString("N"));
      // A cancelled dialog (null) and a folder that does not exist yet both leave the text empty.
      foreach (var answer in new[] { null, folder })
      {
        dialog.Answer = answer;
        vm.AddLocalPathCommand.Execute(null);
        Assert.Equal("", vm.GetSymbolPaths());
      }
      Directory.CreateDirectory(folder);
      vm.AddLocalPathCommand.Execute(null);
      Assert.Equal(folder, vm.GetSymbolPaths());
      // The event's Range indexes the text, so the assertion below reads the selected substring.
      Range selected = default;
      vm.SelectTextEvent.Subscribe(Lifetime.Eternal, range => selected = range);
      vm.AddServerPathCommand.Execute(null);
      // The server entry is appended after the folder, each entry ending with ";" and a newline,
      // and the event selects the {local_cache_path} placeholder.
      Assert.Equal($"{folder};{Environment.NewLine}srv*{{local_cache_path}}*;{Environment.NewLine}", vm.GetSymbolPaths());
      Assert.Equal("{local_cache_path}", vm.GetSymbolPaths()[selected]);
      vm.SetToDefaultCommand.Execute(null);
      // After a reset GetSymbolPaths returns null while the editor shows "", which is the same
      // null and empty split as in the settings test above.
      Assert.Null(vm.GetSymbolPaths());
      Assert.Equal("", vm.SymbolPaths.Value);
      Directory.Delete(folder);
    }
  }
}
