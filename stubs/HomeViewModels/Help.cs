// Stand-in for the profiler home host's help view model and its tutorial links (the host cannot be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JetBrains.Application.Help;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Help;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.Profiler.Home.Presentation.ViewModels
{
  public enum LinkType
  {
    InternalTopic,
    ExternalUri
  }

  /// <summary>
  /// A clickable link of the tutorials page; its command takes the link itself as parameter.
  /// </summary>
  public abstract class BaseLink
  {
    protected BaseLink(string title, ICommand command)
    {
      Title = title;
      Command = command;
    }

    public string Title { get; }
    public ICommand Command { get; }

    public override string ToString() => Title;
  }

  /// <summary>
  /// A link to a web address, or to a help topic given by its name.
  /// </summary>
  public class Link : BaseLink
  {
    public Link(string title, string target, ICommand command, LinkType type = LinkType.InternalTopic) : base(title, command)
    {
      Target = target;
      Type = type;
    }

    public string Target { get; }
    public LinkType Type { get; }
  }

  /// <summary>
  /// A link to a help topic.
  /// </summary>
  public class HelpLink : BaseLink
  {
    public HelpLink(string title, HelpId helpId, ICommand command) : base(title, command)
    {
      HelpId = helpId;
    }

    public HelpId HelpId { get; }
  }

  /// <summary>
  /// A topic with a header link and a body text.
  /// </summary>
  public class SingleItemTopic : ITutorialItemTopic
  {
    public SingleItemTopic(BaseLink header, string body)
    {
      Header = header ?? throw new ArgumentNullException(nameof(header));
      Body = body;
    }

    public BaseLink Header { get; }
    public string Body { get; }
    public string Title => Header.Title;
  }

  /// <summary>
  /// A titled group of links.
  /// </summary>
  public class ListOfItemsTopic : ITutorialItemTopic
  {
    public ListOfItemsTopic(string title, IEnumerable<BaseLink> links)
    {
      Title = title;
      Links = links.ToArray();
    }

    public string Title { get; }
    public IReadOnlyList<BaseLink> Links { get; }
  }

  /// <summary>
  /// Opens help topics and web addresses for the help and tutorial pages.
  /// </summary>
  public class GeneralHelpVm : IViewModel
  {
    private readonly ShowOnlineHelpHandler myShowHelp;
    private readonly OpensUri myOpensUri;

    public GeneralHelpVm(ShowOnlineHelpHandler showHelp, OpensUri opensUri)
    {
      myShowHelp = showHelp ?? throw new ArgumentNullException(nameof(showHelp));
      myOpensUri = opensUri ?? throw new ArgumentNullException(nameof(opensUri));
      ExecuteLinkCommand = new LinkCommand(this);
      NavigateToGeneralHelpCommand = new LinkCommand(null, () => myShowHelp.ShowGeneralHelp());
    }

    /// <summary>
    /// Opens the link given as the command parameter.
    /// </summary>
    public ICommand ExecuteLinkCommand { get; }

    public ICommand NavigateToGeneralHelpCommand { get; }

    private void Open(BaseLink link)
    {
      switch (link)
      {
        case HelpLink helpLink:
          myShowHelp.ShowHelp(helpLink.HelpId);
          break;
        case Link { Type: LinkType.InternalTopic } topicLink:
          myShowHelp.ShowHelp(new HelpId(topicLink.Target));
          break;
        case Link uriLink:
          myOpensUri.OpenUri(new Uri(uriLink.Target));
          break;
      }
    }

    private class LinkCommand : ICommand
    {
      private readonly GeneralHelpVm myOwner;
      private readonly Action myAction;

      public LinkCommand(GeneralHelpVm owner, Action action = null)
      {
        myOwner = owner;
        myAction = action;
      }

      public bool CanExecute(object parameter) => myAction != null || parameter is BaseLink;

      public void Execute(object parameter)
      {
        if (myAction != null)
          myAction();
        else if (parameter is BaseLink link)
          myOwner.Open(link);
      }

      public event EventHandler CanExecuteChanged;
    }
  }
}
