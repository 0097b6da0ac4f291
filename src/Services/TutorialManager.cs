/*
 * Builds the help tutorials as a list of topics whose links all carry the inherited
 * ExecuteLinkCommand. The list is built lazily on the first read of Tutorials and cached in a
 * field, so the topic and link objects are created once per manager. A single-item topic pairs a
 * clickable title with body text. A list topic has a plain title over several links. Links point
 * to internal help topic ids by default, and one entry uses an external URI. The inherited
 * general-help command is also exposed through the ITutorialManager interface.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Help;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class TutorialManager : GeneralHelpVm, ITutorialManager
  {
    /// <summary>
    /// Stays null until Tutorials is first read, then holds the built topics for the rest of the
    /// manager's life.
    /// </summary>
    [CanBeNull] private object[] myTutorials;

    /// <summary>
    /// Only passes both handlers to GeneralHelpVm and sets up no state of its own.
    /// </summary>
    public TutorialManager([NotNull] ShowOnlineHelpHandler showHelp, [NotNull] OpensUri opensUri) : base(showHelp, opensUri)
    {
    }

    /// <summary>
    /// The ?? with an assignment builds the array only while the field is null and returns that
    /// same instance on later reads; the order of entries is the order callers enumerate.
    /// </summary>
    [NotNull]
    public IEnumerable<object> Tutorials => myTutorials ?? (myTutorials =
                                              new object[]
                                              {
                                                BuildSingleItemTopic("Get Started with Performance Profiling", "Learn how to get started with performance profiling – the easiest way to evaluate the overall performance of your application.", "Get_Started_with_Performance_Viewer"),
                                                BuildSingleItemTopic("Get Started with Timeline Profiling", "Learn how to start using timeline profiling – the best way to analyze all types of performance issues, especially, the ones where the order of events does matter, e.g., UI freezes, excessive garbage collections, uneven workload distribution, and others.", "Get_Started_with_Timeline_Viewer"),
                                                BuildSingleItemTopic("How to Run dotTrace", "Find out which way of working with dotTrace suits you best: via the standalone dotTrace app, through Visual Studio, or using the command-line tool.", "Profiling_Guidelines__Starting_a_Profiling_Session"),
                                                BuildListOfItemsTopic("How to Profile", new[]
                                                                                        {
                                                                                          new Link("Standalone Application", "Profile_Standalone_Application", ExecuteLinkCommand),
                                                                                          new Link("Running Process", "Profile_Running_Process", ExecuteLinkCommand),
                                                                                          new Link("ASP Web Site", "Profile_ASP_Web_Site", ExecuteLinkCommand),
                                                                                          new Link("WCF Service", "Profile_WCF_Service", ExecuteLinkCommand),
                                                                                          new Link("Windows Service", "Profile_Windows_Service", ExecuteLinkCommand),
                                                                                          new Link("Unit Test", "Profiling_Guidelines__Profiling_Unit_Tests", ExecuteLinkCommand),
                                                                                          new Link("Any Static Method", "Profile_Static_Method", ExecuteLinkCommand)
                                                                                        }),
                                                BuildSingleItemTopic("How to Use Profiling API", "Learn how to control profiling right from the profiled application or how to create applications that are able to profile themselves. ", "Profiling_Guidelines__Advanced_Profiling_Using_dotTrace_API"),
                                                BuildSingleItemTopic("Performance Profiling and Continuous Integration. dotTrace and TeamCity", "Learn how to prevent performance regression in your application by profiling integration tests on a TeamCity CI server.", "https://blog.example/dotnet/2016/02/16/performance-profiling-in-continuous-integration-an-updated-dottrace-plugin-to-teamcity/", LinkType.ExternalUri)
                                              }
                                            );

    /// <summary>
    /// Wraps the title in a Link to headerLinkId so the title itself is the clickable part, with
    /// the body kept as plain text. The type defaults to InternalTopic; the one caller passing
    /// ExternalUri gives a full web address as the id instead of a topic name.
    /// </summary>
    private SingleItemTopic BuildSingleItemTopic(string title, string body, string headerLinkId, LinkType type = LinkType.InternalTopic) =>
      new SingleItemTopic(new Link(title, headerLinkId, ExecuteLinkCommand, type), body);

    /// <summary>
    /// The params array lets callers pass links one by one or as an array, as the How to Profile
    /// entry does; the title stays plain text, not a link.
    /// </summary>
    private ListOfItemsTopic BuildListOfItemsTopic(string title, params Link[] links) => new ListOfItemsTopic(title, links);

    /// <summary>
    /// This explicit interface implementation forwards ITutorialManager's command to the inherited
    /// NavigateToGeneralHelpCommand.
    /// </summary>
    ICommand ITutorialManager.NavigateToGeneralHelpCommand => NavigateToGeneralHelpCommand;
  }
}
