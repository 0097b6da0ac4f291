/*
 * Checks the tutorials page and the tutorial managers behind it. Links flattens topics into links,
 * taking every link of a list topic and the header of a single topic, and Target gives a help
 * link's topic id or a plain link's target. The first test checks that the page shares the
 * platform's manager, that every link uses and can run the manager's command, and that the last
 * link writes a browser-open line to the console; the theory checks topic order on each platform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.Help;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Help;
using JetBrains.dotTrace.Home.Presentation.Services;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.HabitatDetector;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Util;
using Xunit;

namespace JetBrains.dotTrace.Home.Presentation.Tests
{
  public class TutorialsTests
  {
    private static IEnumerable<BaseLink> Links(IEnumerable<object> tutorials) =>
      tutorials.SelectMany(topic => topic is ListOfItemsTopic list ? list.Links : new[] { ((SingleItemTopic) topic).Header });

    private static string Target(BaseLink link) => link is HelpLink help ? help.HelpId.Topic : ((Link) link).Target;

    [Fact]
    public void TutorialsPageListsPlatformManagerWithWorkingLinks()
    {
      using var home = new Home();
      // The cast shows menu item 4 is the tutorials page.
      var page = (DotTraceTutorialsVm) home.Get<MenuModel>().MenuItems[4];
      var manager = (TutorialManagerBase) home.Get<ITutorialManager>();
      Assert.IsType(PlatformUtil.RuntimePlatform == JetPlatform.Windows ? typeof(WindowsTutorialManager) : typeof(UnixTutorialManager), manager);
      Assert.Same(manager.Tutorials, page.Tutorials);
      Assert.All(Links(page.Tutorials), link =>
      {
        Assert.Same(manager.ExecuteLinkCommand, link.Command);
        Assert.True(link.Command.CanExecute(link));
      });
      Assert.True(page.NavigateToGeneralHelpCommand.CanExecute(null));
      // Console output is captured because the browser open is checked as console text; the
      // original writer is restored in finally so later tests write normally.
      var browser = new StringWriter();
      var console = Console.Out;
      Console.SetOut(browser);
      try
      {
        var blog = Links(page.Tutorials).Last();
        blog.Command.Execute(blog);
      }
      finally
      {
        Console.SetOut(console);
      }
      Assert.StartsWith("[browser] open https://blog.example/", browser.ToString());
    }

    [Theory]
    [InlineData(false, nameof(DotTraceHelpId.ProfiledAppStandAlone), nameof(DotTraceHelpId.ProfiledAppRunningProcess))]
    [InlineData(true, nameof(DotTraceHelpId.ProfiledAppStandAlone), nameof(DotTraceHelpId.ProfiledAppRunningProcess),
      nameof(DotTraceHelpId.ProfiledAppWeb), nameof(DotTraceHelpId.ProfiledAppWcf), nameof(DotTraceHelpId.ProfiledAppWindowsService),
      nameof(DotTraceHelpId.ProfiledAppUnitTests), nameof(DotTraceHelpId.ProfiledAppMethodInvocation))]
    public void ManagerListsGeneralTopicsThenHowToProfile(bool windows, params string[] howToProfile)
    {
      // One OpensUri instance serves both the help handler and the manager.
      var opensUri = new OpensUri();
      TutorialManagerBase manager = windows
        ? new WindowsTutorialManager(new ShowOnlineHelpHandler(opensUri), opensUri)
        : new UnixTutorialManager(new ShowOnlineHelpHandler(opensUri), opensUri);
      // Three general topics, then the platform's how-to topics, then the profiling API topic; a
      // blog link follows last.
      var expected = new[] { nameof(DotTraceHelpId.GetStartedWithProfiling), nameof(DotTraceHelpId.GetStartedWithTimelineProfiling),
        nameof(DotTraceHelpId.HowToInstallAndRunStandalone) }.Concat(howToProfile).Append(nameof(DotTraceHelpId.ProfilingApiProfiler));
      var targets = Links(manager.Tutorials).Select(Target).ToList();
      // SkipLast drops the blog link, which is checked by prefix instead.
      Assert.Equal(expected, targets.SkipLast(1));
      Assert.StartsWith("https://blog.example/", targets.Last());
      // Six topics on both platforms although links differ (12 on Windows, 7 elsewhere), so list
      // topics hold the extra links.
      Assert.Equal(6, manager.Tutorials.Count());
      // Only the Windows manager's third topic mentions the checked IDE text.
      Assert.Equal(windows, ((SingleItemTopic) manager.Tutorials.ElementAt(2)).Body.Contains("Visual Studio"));
    }
  }
}
