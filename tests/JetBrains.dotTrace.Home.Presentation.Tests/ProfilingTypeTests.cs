/*
 * Profile switches the entry mode to General and opens the profiling screen for a template. It
 * then selects that template and gets the type selector. It can also build a standalone options
 * model with an optional restriction. The tests check which types each target enables, and that
 * the type choice and collect-from-start survive a restart. They also check that a restriction
 * overrides the configuration, that every platform lists the same four types, and which inputs
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.Resources;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Info;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  internal static class Profile
  {
    public static ProfilingVm Screen(Home home, ProfilingTemplateBase template)
    {
      // Menu item 0 is then cast to a content item whose data context is the profiling screen.
      home.Get<IEntryPointModeModel>().ChangeMode(EntryPointMode.General);
      var screen = (ProfilingVm) ((IContentMenuItem) home.Get<MenuModel>().MenuItems[0]).LazyDataContext.Value;
      home.Get<ITargetSelectorModel>().AddProfilingTemplate(template, true);
      screen.TemplatesList.SelectedTemplate.Value = template;
      // Pump lets the options follow the selected template before the screen is returned.
      DataPipeDispatcher.Pump();
      return screen;
    }

    public static ProfilingTypeSelectionVm Types(ProfilingVm screen) => ((DotTraceProfileAllOptionsVm) screen.Options).ProfilingType;

    /// <summary>
    /// A null restriction is passed on as null; otherwise the list is wrapped in a Restriction
    /// whose SupportedModes holds it.
    /// </summary>
    public static DotTraceProfilingOptionsModel Model(Home home, IDotTraceProfilingConfiguration configuration, IEnumerable<IProfilingType> restriction) =>
      new DotTraceProfilingOptionsModel(Lifetime.Eternal, home.Get<ProfileTargetSelector>(), configuration, home.Get<HostInfo>(), home.Get<IThreading>(),
        home.Get<ISettingsFactory>(), home.Get<ICoreHostOptionsProvider>(), restriction == null ? null : new Restriction(restriction));

    private class Restriction : ISupportedProfilingTypes
    {
      public Restriction(IEnumerable<IProfilingType> types) => SupportedModes = DataProviders.Create(types);
      public IDataProvider<IEnumerable<IProfilingType>> SupportedModes { get; }
      /// <summary>
      /// Throws, so any use of the per-mode lookup in these tests surfaces as an exception.
      /// </summary>
      public bool TryGetSupportedTypes(EntryPointMode mode, out IReadOnlyCollection<IProfilingType> types) => throw new NotSupportedException();
    }
  }

  public class ProfilingTypeTests
  {
    [Fact]
    public void TypesFollowTheTargetAndTheChoiceSurvivesRestart()
    {
      using var first = new Home();
      var types = Profile.Types(Profile.Screen(first, new MonoProfilingTemplate()));
      // On Mono only the first type, Timeline, is enabled, and each of the other three carries the
      // Mono disable reason.
      Assert.Equal(new[] { true, false, false, false }, types.ProfilingTypes.Select(t => t.IsEnabled.Value));
      Assert.All(types.ProfilingTypes.Skip(1), t => Assert.Equal(Strings.ConfigurationTree_DisableReason_Mono, t.DisableReason.Value));
      types = Profile.Types(Profile.Screen(first, new StandaloneProfilingTemplate()));
      Assert.All(types.ProfilingTypes, t => Assert.True(t.IsEnabled.Value));
      types.SelectedProfilingType.Value = types.ProfilingTypes.ElementAt(2);
      types.CollectFromStart.Value = false;
      var model = first.Get<DotTraceProfilingOptionsModel>();
      // The selection made in the view model reaches the model as the same instance.
      Assert.Same(model.ProfilingTypes.Value.ElementAt(2), model.SelectedProfilingType.Value);
      Assert.False(model.CollectFromStart.Value);
      first.Dispose();
      using var home = new Home(first.Folder);
      Assert.Equal(ProfileType.Tracing, Profile.Types(Profile.Screen(home, new StandaloneProfilingTemplate())).SelectedProfilingType.Value.Type);
      Assert.Equal(ProfileType.Tracing, home.Get<DotTraceProfilingOptionsModel>().SelectedProfilingType.Value.Type);
      // The collect-from-start choice is read back through the start header after the restart.
      Assert.False(((DotTraceStartProfilingHeader) home.Get<IStartProfilingHeaderVm>()).CollectFromStart.Value);
    }

    [Theory]
    [InlineData(-1, 1)]
    [InlineData(0, 0)]
    public void RestrictionWinsOverTheConfigurationEvenWhenEmpty(int restricted, int enabled)
    {
      using var home = new Home();
      var configuration = new DotTraceUnixProfilingConfiguration();
      // Case -1 passes no restriction, and the Mono target enables one type; case 0 passes an
      // empty restriction, and no type is enabled.
      var model = Profile.Model(home, configuration, restricted < 0 ? null : configuration.GetProfilingTypes(null).Take(restricted).ToArray());
      home.Get<ProfileTargetSelector>().Select(new MonoProfilingTemplate());
      Assert.Equal(enabled, model.ProfilingTypes.Value.Count(t => !(t is IDisabledProfilingType)));
    }

    [Theory]
    [InlineData("unix", "standalone", "Timeline,Sampling,Tracing,LineByLine")]
    [InlineData("unix", "NetCore", "Timeline,Sampling")]
    [InlineData("unix", "MonoVM", "Timeline")]
    [InlineData("mac", "maui", "Timeline")]
    [InlineData("win", "standalone", "Timeline,Sampling,Tracing,LineByLine")]
    [InlineData("win", "Native", "Timeline")]
    public void EachConfigurationListsTheFourTypesWithReasonsForTheDisabledOnes(string platform, string target, string enabled)
    {
      using var home = new Home();
      var types = Configuration(home, platform).GetProfilingTypes(Target(target)).ToList();
      Assert.Equal(new[] { ProfileType.Timeline, ProfileType.Sampling, ProfileType.Tracing, ProfileType.LineByLine }, types.Select(t => t.Type));
      // Enabled types are those not marked IDisabledProfilingType, e.g. Timeline and Sampling for
      // a NetCore process on Unix.
      Assert.Equal(enabled, string.Join(",", types.Where(t => !(t is IDisabledProfilingType)).Select(t => t.Type)));
      Assert.All(types.OfType<IDisabledProfilingType>(), t => Assert.False(string.IsNullOrEmpty(t.Reason)));
    }

    [Fact]
    public void UnknownTemplatesAndTypesWithoutMetersThrow()
    {
      using var home = new Home();
      var unix = Configuration(home, "unix");
      // The Unix configuration has no entry for an Unreal template.
      Assert.Throws<InvalidOperationException>(() => unix.GetProfilingTypes(new UnrealProfilingTemplate()));
      Assert.Equal(new[] { MeterKind.CpuTime }, unix.GetMeterKinds(NetUnixSamplingProfilingType.Instance));
      // Windows tracing has four meter kinds, while Unix sampling has only CpuTime.
      Assert.Equal(4, Configuration(home, "win").GetMeterKinds(new NetWinTracingProfilingType()).Count());
      Assert.Throws<NotSupportedException>(() => unix.GetMeterKinds(NetUnixTimelineProfilingType.Instance));
      Assert.Throws<ArgumentNullException>(() => unix.GetMeterKinds(null));
    }

    /// <summary>
    /// Any other platform string, "unix" included, falls to the Unix configuration.
    /// </summary>
    private static IDotTraceProfilingConfiguration Configuration(Home home, string platform) => platform switch
    {
      "win" => new DotTraceWindowsProfilingConfiguration(Lifetime.Eternal, home.Get<DotTraceProfilerProductSettings>()),
      "mac" => new DotTraceMacosProfilingConfiguration(),
      _ => new DotTraceUnixProfilingConfiguration()
    };

    /// <summary>
    /// Any other name is parsed as a RuntimeType for a running process; Enum.Parse throws on names
    /// it does not know.
    /// </summary>
    private static IProfileTarget Target(string name) => name switch
    {
      "standalone" => new StandaloneProfilingTemplate(),
      "maui" => new MauiMacosProfilingTemplate(),
      _ => new RunningProcessTarget(new TargetProcessInfo { Runtime = { Type = Enum.Parse<RuntimeType>(name) } }, null)
    };
  }
}
