/*
 * Supplies the Windows tutorial topics on top of TutorialManagerBase. The general section gains a
 * topic on how to run. The how-to-profile section lists seven kinds of profiling target, then a
 * profiling API topic and an external article link.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Help;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Help;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class WindowsTutorialManager : TutorialManagerBase
  {
    public WindowsTutorialManager([NotNull] ShowOnlineHelpHandler showHelp, [NotNull] OpensUri opensUri) : base(showHelp, opensUri)
    {
    }

    protected override IEnumerable<ITutorialItemTopic> GetGeneralSection()
    {
      // Yielding the base topics before the Windows-specific one keeps the two getting-started
      // topics at the top of the general section.
      foreach (var baseTopic in base.GetGeneralSection())
        yield return baseTopic;

      yield return BuildHelpSingleItemTopic("How to Run dotTrace", "Find out which way of working with dotTrace suits you best: via the standalone dotTrace app, through Visual Studio, or using the command-line tool.", DotTraceHelpId.HowToInstallAndRunStandalone);
    }

    protected override IEnumerable<ITutorialItemTopic> GetHowToProfileSection()
    {
      // Every link sends clicks to ExecuteLinkCommand with its help id. Adding a target kind means
      // adding one HelpLink here, and its place in the argument list is its place in the list
      // topic.
      yield return BuildListOfItemsTopic("How to Profile",
          new HelpLink("Standalone Application", DotTraceHelpId.ProfiledAppStandAlone, ExecuteLinkCommand),
          new HelpLink("Running Process", DotTraceHelpId.ProfiledAppRunningProcess, ExecuteLinkCommand),
          new HelpLink("ASP Web Site", DotTraceHelpId.ProfiledAppWeb, ExecuteLinkCommand),
          new HelpLink("WCF Service", DotTraceHelpId.ProfiledAppWcf, ExecuteLinkCommand),
          new HelpLink("Windows Service", DotTraceHelpId.ProfiledAppWindowsService, ExecuteLinkCommand),
          new HelpLink("Unit Test", DotTraceHelpId.ProfiledAppUnitTests, ExecuteLinkCommand),
          new HelpLink("Any Static Method", DotTraceHelpId.ProfiledAppMethodInvocation, ExecuteLinkCommand));

      yield return BuildHelpSingleItemTopic("How to Use Profiling API", "Learn how to control profiling right from the profiled application or how to create applications that are able to profile themselves. ",
        DotTraceHelpId.ProfilingApiProfiler);
      // This is an external article rather than a help id, so it is built through
      // BuildUriSingleItemTopic with LinkType.ExternalUri.
      yield return BuildUriSingleItemTopic("Performance Profiling and Continuous Integration. dotTrace and TeamCity", "Learn how to prevent performance regression in your application by profiling integration tests on a TeamCity CI server.",
        "https://blog.example/dotnet/2016/02/16/performance-profiling-in-continuous-integration-an-updated-dottrace-plugin-to-teamcity/");
    }
  }
}
