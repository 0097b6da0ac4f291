using System.Collections.Generic;
using System.Linq;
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
    private const string Blog = "https://blog.example/dotnet/2016/02/16/performance-profiling-in-continuous-integration-an-updated-dottrace-plugin-to-teamcity/";

    private static IEnumerable<BaseLink> Links(IEnumerable<object> tutorials) =>
      tutorials.SelectMany(topic => topic is ListOfItemsTopic list ? list.Links : new[] { ((SingleItemTopic) topic).Header });

    private static string Target(BaseLink link) => link is HelpLink help ? help.HelpId.Topic : ((Link) link).Target;

    [Fact]
    public void TutorialsPageListsPlatformManagerWithWorkingLinks()
    {
      using var home = new Home();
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
    }

    [Theory]
    [InlineData(false, "Profile_Standalone_Application", "Profile_Running_Process")]
    [InlineData(true, "Profile_Standalone_Application", "Profile_Running_Process", "Profile_ASP_Web_Site", "Profile_WCF_Service",
      "Profile_Windows_Service", "Profiling_Guidelines__Profiling_Unit_Tests", "Profile_Static_Method")]
    public void ManagerListsGeneralTopicsThenHowToProfile(bool windows, params string[] howToProfile)
    {
      var opensUri = new OpensUri();
      TutorialManagerBase manager = windows
        ? new WindowsTutorialManager(new ShowOnlineHelpHandler(opensUri), opensUri)
        : new UnixTutorialManager(new ShowOnlineHelpHandler(opensUri), opensUri);
      var expected = new[] { "Get_Started_with_Performance_Viewer", "Get_Started_with_Timeline_Viewer", "Profiling_Guidelines__Starting_a_Profiling_Session" }
        .Concat(howToProfile).Concat(new[] { "Profiling_Guidelines__Advanced_Profiling_Using_dotTrace_API", Blog });
      Assert.Equal(expected, Links(manager.Tutorials).Select(Target));
      Assert.Equal(6, manager.Tutorials.Count());
      Assert.Equal(windows, ((SingleItemTopic) manager.Tutorials.ElementAt(2)).Body.Contains("Visual Studio"));
    }
  }
}
