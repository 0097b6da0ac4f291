// Stand-in for the application platform's action system (the platform cannot be had here): action
// groups are found by their attribute in the given assemblies, a group's children are its constructor
// parameters, and executing an action runs it when it can be executed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public interface IAction
  {
  }

  /// <summary>
  /// An action that does something when chosen.
  /// </summary>
  public interface IExecutableAction : IAction
  {
    void Execute();
  }

  [Flags]
  public enum ActionGroupInsertStyles
  {
    Submenu = 4
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ActionGroupAttribute : Attribute
  {
    public ActionGroupAttribute(ActionGroupInsertStyles insertStyles)
    {
      InsertStyles = insertStyles;
    }

    public ActionGroupAttribute(string actionId, ActionGroupInsertStyles insertStyles)
    {
      ActionId = actionId;
      InsertStyles = insertStyles;
    }

    /// <summary>
    /// Defaults to the class name when not given.
    /// </summary>
    public string ActionId { get; }

    public ActionGroupInsertStyles InsertStyles { get; }

    /// <summary>
    /// Numeric id of the group; 0 when not given.
    /// </summary>
    public int Id { get; set; }

    public string Text { get; set; }
  }

  /// <summary>
  /// The separator line between menu items.
  /// </summary>
  public sealed class Separator : IAction
  {
  }
}

namespace JetBrains.Application.UI.Actions.ActionManager
{
  using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

  /// <summary>
  /// A registered action group: its attribute data and its child action types, in order.
  /// </summary>
  public sealed class ActionGroupDef
  {
    public ActionGroupDef(Type groupType, ActionGroupAttribute attribute)
    {
      GroupType = groupType;
      ActionId = attribute.ActionId ?? groupType.Name;
      NumericId = attribute.Id;
      Text = attribute.Text;
      InsertStyles = attribute.InsertStyles;
      // The constructor with the most parameters declares the children.
      var ctor = groupType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
      Children = ctor == null ? Array.Empty<Type>() : ctor.GetParameters().Select(p => p.ParameterType).ToArray();
    }

    public Type GroupType { get; }
    public string ActionId { get; }
    public int NumericId { get; }
    public string Text { get; }
    public ActionGroupInsertStyles InsertStyles { get; }
    public IReadOnlyList<Type> Children { get; }
  }

  public interface IActionManager
  {
    IReadOnlyList<ActionGroupDef> Groups { get; }

    /// <summary>
    /// The group registered for the type, or null.
    /// </summary>
    ActionGroupDef TryGetGroup(Type groupType);

    /// <summary>
    /// Runs the action while the lifetime is alive; a failure is reported, not thrown.
    /// </summary>
    void ExecuteActionGuarded<TAction>(Lifetime lifetime) where TAction : IAction, new();
  }

  public class ActionManager : IActionManager
  {
    private readonly List<ActionGroupDef> myGroups;

    public ActionManager(params Assembly[] assemblies)
    {
      myGroups = assemblies
        .SelectMany(a => a.GetTypes())
        .Where(t => typeof(IAction).IsAssignableFrom(t) && !t.IsAbstract)
        .Select(t => (type: t, attribute: t.GetCustomAttribute<ActionGroupAttribute>()))
        .Where(x => x.attribute != null)
        .Select(x => new ActionGroupDef(x.type, x.attribute))
        .ToList();
    }

    public IReadOnlyList<ActionGroupDef> Groups => myGroups;

    public ActionGroupDef TryGetGroup(Type groupType) => myGroups.FirstOrDefault(g => g.GroupType == groupType);

    public void ExecuteActionGuarded<TAction>(Lifetime lifetime) where TAction : IAction, new()
    {
      if (!lifetime.IsAlive)
        return;
      try
      {
        if (new TAction() is IExecutableAction action)
          action.Execute();
      }
      catch (Exception e)
      {
        Console.Error.WriteLine($"[actions] {typeof(TAction).Name} failed: {e.Message}");
      }
    }
  }
}
