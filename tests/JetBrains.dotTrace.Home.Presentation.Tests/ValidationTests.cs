/*
 * Checks options validation: starting with a disabled type shows a message and starts nothing, and
 * each rule of the validation controller gives its own error. The theory builds a Unix options
 * model offering Timeline and Sampling, sets a passing baseline of Sampling with CPU time, then
 * changes one setting per situation and expects Validate to be true exactly when no message is
 * expected.
 */
using System.IO;
using System.Linq;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.Validation;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Home.Presentation.Interface.Services;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Windows.Info;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class ValidationTests
  {
    [Fact]
    public void StartWithADisabledTypeShowsTheMessageAndDoesNotStart()
    {
      using var home = new Home();
      var screen = Profile.Screen(home, new MonoProfilingTemplate { ExecutablePath = "/no-such-program" });
      var types = Profile.Types(screen);
      // For this Mono target the second offered type is disabled, hence the "Incompatible
      // profiling type" message.
      types.SelectedProfilingType.Value = types.ProfilingTypes.ElementAt(1);
      screen.StartProfilingCommand.Execute(null);
      DataPipeDispatcher.Pump();
      Assert.Equal(new[] { "Incompatible profiling type" }, ((DotTraceProfileAllOptionsVm) screen.Options).Validation.Messages.Value);
      Assert.False(home.Get<IProfilingSession>().IsActive.Value);
      // No snapshots folder means nothing was profiled.
      Assert.False(Directory.Exists(Path.Combine(home.Folder, "Snapshots")));
    }

    [Theory]
    [InlineData("filter-none", "Incompatible process filter")]
    [InlineData("filter-unlisted", "Incompatible process filter")]
    [InlineData("filter-listed", null)]
    [InlineData("no-type", "Incompatible profiling type")]
    [InlineData("unlisted", "Incompatible profiling type")]
    [InlineData("api-timeline", "API")]
    [InlineData("manual-timeline", null)]
    [InlineData("no-meter", "Time measurements is not specified")]
    [InlineData("other-meter", "Incompatible time measurements")]
    public void EachRuleGivesItsMessage(string situation, string message)
    {
      using var home = new Home();
      // Only Timeline and Sampling are offered, so a Tracing type counts as unlisted.
      var model = Profile.Model(home, new DotTraceUnixProfilingConfiguration(),
        new IProfilingType[] { NetUnixTimelineProfilingType.Instance, NetUnixSamplingProfilingType.Instance });
      model.SelectedProfilingType.Value = NetUnixSamplingProfilingType.Instance;
      model.SelectedMeterKind.Value = MeterKind.CpuTime;
      model.IsProcessFiltersEnabled.Value = situation.StartsWith("filter");
      // "filter-none" enables filtering with no filter chosen; the others choose "child".
      model.SelectedProcessFilter.Value = situation == "filter-none" ? null : "child";
      if (situation == "filter-listed") model.ProcessFilters.Add("child");
      if (situation == "no-type") model.SelectedProfilingType.Value = null;
      if (situation == "unlisted") model.SelectedProfilingType.Value = new NetUnixTracingProfilingType();
      // Both timeline cases select Timeline; only "api-timeline" also sets manual control, which
      // gives the type's API message, while "manual-timeline" passes.
      if (situation.EndsWith("timeline")) model.SelectedProfilingType.Value = NetUnixTimelineProfilingType.Instance;
      if (situation == "api-timeline") model.ProfilingControlMode.Value = ControlKind.Manual;
      if (situation == "no-meter") model.SelectedMeterKind.Value = MeterKind.None;
      if (situation == "other-meter") model.SelectedMeterKind.Value = MeterKind.AllocatedBytes;
      // Built after the model is set up, then pumped before Validate is called.
      var controller = new ProfilingOptionsValidationController(Lifetime.Eternal, model);
      DataPipeDispatcher.Pump();
      Assert.Equal(message == null, controller.Validate());
      // "API" stands for the Timeline type's own message constant.
      var expected = message == "API" ? NetUnixTimelineProfilingType.ApiControlModeDisabled : message;
      Assert.Equal(expected == null ? new string[0] : new[] { expected }, controller.Errors.Value);
    }
  }
}
