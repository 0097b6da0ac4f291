/*
 * Supplies the Unix tutorial topics. The general section is the shared topics plus a topic on how
 * to run, and the how-to-profile section has two target links, a profiling API topic and an
 * external article link.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Help;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Help;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class UnixTutorialManager : TutorialManagerBase
  {
    public UnixTutorialManager([NotNull] ShowOnlineHelpHandler showHelp, [NotNull] OpensUri opensUri) : base(showHelp, opensUri)
    {
    }

    protected override IEnumerable<ITutorialItemTopic> GetGeneralSection()
    {
      // Base topics are yielded first, so they lead the general section and keep that position in
      // Tutorials.
      foreach (var baseTopic in base.GetGeneralSection())
        yield return baseTopic;

      yield return BuildHelpSingleItemTopic("How to Run dotTrace", "Find out which way of working with dotTrace suits you best: via the standalone dotTrace app or using the command-line tool.",
      DotTraceHelpId.HowToInstallAndRunStandalone);
    }

    protected override IEnumerable<ITutorialItemTopic> GetHowToProfileSection()
    {
      // Only standalone applications and running processes are listed here, against seven target
      // kinds in the Windows manager.
      yield return BuildListOfItemsTopic("How to Profile",
        new HelpLink("Standalone Application", DotTraceHelpId.ProfiledAppStandAlone, ExecuteLinkCommand),
        new HelpLink("Running Process", DotTraceHelpId.ProfiledAppRunningProcess, ExecuteLinkCommand));

      yield return BuildHelpSingleItemTopic("How to Use Profiling API", "Learn how to control profiling right from the profiled application or how to create applications that are able to profile themselves. ",
        DotTraceHelpId.ProfilingApiProfiler);
      // Built with BuildUriSingleItemTopic, so its link opens as an external URI rather than as a
      // help topic id.
      yield return BuildUriSingleItemTopic("Performance Profiling and Continuous Integration. dotTrace and TeamCity", "Learn how to prevent performance regression in your application by profiling integration tests on a TeamCity CI server.",
      "https://blog.example/dotnet/2016/02/16/performance-profiling-in-continuous-integration-an-updated-dottrace-plugin-to-teamcity/");
    }
  }
}
