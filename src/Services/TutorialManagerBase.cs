/*
 * Base view model for the tutorial list. It builds a shared general section and a
 * platform-specific how-to-profile section from topic builders, then caches the combined array.
 * Subclasses extend GetGeneralSection by yielding the base topics first, and must implement
 * GetHowToProfileSection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using JetBrains.Application.Help;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Help;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public abstract class TutorialManagerBase : GeneralHelpVm, ITutorialManager
  {
    [CanBeNull]
    private ITutorialItemTopic[] myTutorials;

    /// <summary>
    /// Built on first read and cached, so each section method runs once per instance. Union keeps
    /// general topics before how-to-profile ones and drops any topic equal to one already taken.
    /// </summary>
    [NotNull]
    public IEnumerable<object> Tutorials => myTutorials ?? (myTutorials = GetGeneralSection().Union(GetHowToProfileSection()).ToArray());

    protected TutorialManagerBase([NotNull] ShowOnlineHelpHandler showHelp, [NotNull] OpensUri opensUri) : base(showHelp, opensUri)
    {
    }

    protected virtual IEnumerable<ITutorialItemTopic> GetGeneralSection()
    {
      yield return BuildHelpSingleItemTopic("Get Started with Performance Profiling", "Learn how to get started with performance profiling – the easiest way to evaluate the overall performance of your application.",
        DotTraceHelpId.GetStartedWithProfiling);
      yield return BuildHelpSingleItemTopic("Get Started with Timeline Profiling", "Learn how to start using timeline profiling – the best way to analyze all types of performance issues, especially, the ones where the order of events does matter, e.g., UI freezes, excessive garbage collections, uneven workload distribution, and others.",
        DotTraceHelpId.GetStartedWithTimelineProfiling);
    }

    protected abstract IEnumerable<ITutorialItemTopic> GetHowToProfileSection();

    /// <summary>
    /// The link id is a raw string opened as an external URI, unlike the HelpId that
    /// BuildHelpSingleItemTopic takes.
    /// </summary>
    protected SingleItemTopic BuildUriSingleItemTopic(string title, string body, string headerLinkId)
    {
      return new SingleItemTopic(new Link(title, headerLinkId, ExecuteLinkCommand, LinkType.ExternalUri), body);
    }

    protected SingleItemTopic BuildHelpSingleItemTopic(string title, string body, HelpId headerLinkId)
    {
      return new SingleItemTopic(new HelpLink(title, headerLinkId, ExecuteLinkCommand), body);
    }

    /// <summary>
    /// params lets callers list links inline; called with no links, the topic gets an empty array.
    /// </summary>
    protected ListOfItemsTopic BuildListOfItemsTopic(string title, params BaseLink[] links)
    {
      return new ListOfItemsTopic(title, links);
    }

    /// <summary>
    /// Explicit implementation that maps the interface member onto the inherited
    /// NavigateToGeneralHelpCommand.
    /// </summary>
    ICommand ITutorialManager.NavigateToGeneralHelpCommand => NavigateToGeneralHelpCommand;
  }
}
