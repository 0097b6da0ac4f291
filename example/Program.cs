// The example host: does the home-screen host's part and no more. It builds the container with the host
// stand-ins, calls the module's registrations, builds what a host builds at start, and lets a person act on the
// screens with typed commands, printing what the screen then shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using BeatyBit.Armature.Core;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.IconExtractor;
using JetBrains.DotTrace.Features.OpenSnapshotDialog;
using JetBrains.dotTrace.Home.Presentation.Scoping;
using JetBrains.dotTrace.Home.Presentation.Services;
using JetBrains.dotTrace.Home.Presentation.ViewModels;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Lite;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Assembler;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace Example
{
  public static class Program
  {
    /// <summary>
    /// Each root maps a name to a function that yields the object a path starts from. Constant
    /// roots return one object built at start, and Lazy roots build on first use. The 'screen' root
    /// reads the selected menu item on every call, so it follows 'go'.
    /// </summary>
    private static readonly Dictionary<string, Func<object>> ourRoots = new Dictionary<string, Func<object>>();
    private static MenuModel ourMenu;

    public static int Main(string[] args)
    {
      // The first argument wins, then the HOME_EXAMPLE_DATA variable, then a folder under the user
      // profile.
      var folder = args.Length > 0 ? args[0]
        : Environment.GetEnvironmentVariable("HOME_EXAMPLE_DATA")
          ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".profiler-home-example");
      // Ending this definition when Main returns also ends every registration that the builder
      // ties to this lifetime.
      using var lifetimeDefinition = new LifetimeDefinition();
      var lifetime = lifetimeDefinition.Lifetime;

      var builder = CreateBuilder(lifetime, folder);

      // What a host builds at start.
      ourRoots["header"] = Constant(builder.Build<IStartProfilingHeaderVm>());
      ourRoots["options"] = Constant(builder.Build<IProfileOptionsVm>());
      ourRoots["footer"] = Constant(builder.Build<IFooterBar>());
      // The built object is not kept; only building it at start matters here.
      builder.Build<DotTraceProfilingTemplatesConverter>();
      ourMenu = builder.Build<MenuModel>();
      // A content item shows its lazily made data context. Any other item, or a null context,
      // shows the item itself. Because this is evaluated on each call, after 'go 2' paths resolve
      // against item 2's screen.
      ourRoots["screen"] = () => (ourMenu.SelectedMenuItem.Value as IContentMenuItem)?.LazyDataContext.Value ?? ourMenu.SelectedMenuItem.Value;
      ourRoots["temporary"] = Lazy(() => builder.Build<DotTraceTemporarySnapshotListVm>());
      // Built on first use with the shared LiteFilter, so a later 'lite-filter' command changes
      // what this list shows. The recent-snapshot facade provider starts as null.
      ourRoots["lite"] = Lazy(() => DotTraceSnapshotListHelpers.BuildLiteListViewModel(lifetime, builder.Build<DotTraceProfilerProductSettings>(),
        builder.Build<IRecentSnapshotsStorage>(), builder.Build<IAsyncAppIconExtractor>(), DataProviders.Create<IDotTraceLiteRecentSnapshotFacade>(null),
        LiteFilter));
      ourRoots["actions"] = Constant(builder.Build<IActionManager>().Groups);
      ourRoots["runtimes"] = Constant(builder.Build<ISupportedRuntimes>().GetSupportedRuntimes());
      // Kept in a local as well as a root, because the wait before exit polls its IsActive.
      var session = builder.Build<JetBrains.Profiler.Home.Presentation.Interface.Services.IProfilingSession>();
      ourRoots["session"] = Constant(session);
      var targets = builder.Build<ITargetSelectorModel>();

      Console.WriteLine($"Profiler home (data in {folder}). Type 'help' for the commands.");
      // Runs main-thread work queued by the builds above before the menu is printed. It waits for
      // pending background work until the queue is idle or Pump's default timeout passes.
      DataPipeDispatcher.Pump();
      PrintMenu();
      string line;
      while ((line = Console.ReadLine()) != null)
      {
        // Splits into at most three words, and the third keeps its inner spaces: 'set X.Name my
        // text' writes "my text". A blank line is skipped without an echo.
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
          continue;
        Console.WriteLine($"> {line.Trim()}");
        try
        {
          // Execute returns false only for 'quit'. End of input, where ReadLine gives null, also
          // ends the loop.
          if (!Execute(words, targets))
            break;
        }
        catch (Exception e)
        {
          // Reflection calls wrap the real error in TargetInvocationException, so its inner
          // message is the one shown. Any error leaves the loop running.
          Console.WriteLine($"error: {(e is TargetInvocationException t ? t.InnerException : e).Message}");
        }
      }
      // A session still running ends before the host does, so its snapshot is written.
      for (var i = 0; i < 600 && session.IsActive.Value; i++)
      {
        // Waits at most 600 × 100 ms, about a minute. The queue is pumped each round so the
        // session's state changes can arrive.
        System.Threading.Thread.Sleep(100);
        DataPipeDispatcher.Pump();
      }
      return 0;
    }

    /// <summary>
    /// The host's registrations, then the module's, in the order a host makes them.
    /// </summary>
    public static Builder CreateBuilder(Lifetime lifetime, string folder)
    {
      var builder = new Builder(lifetime);
      builder.RegisterHost(lifetime, FileSystemPath.Parse(folder), typeof(ScopeRegistry).Assembly);
      builder.RegisterEntryPointDescriptors();
      builder.RegisterEntryPoints(lifetime);
      builder.RegisterUsageStatistics(lifetime, HomeHost.AllZones);
      builder.RegisterHomeEntities(lifetime);
      builder.RegisterModuleServices(lifetime);
      return builder;
    }

    /// <summary>
    /// Starts as null, meaning no filter. It is shared by the 'lite' root and the 'lite-filter'
    /// command, which writes it through the IDataController cast.
    /// </summary>
    private static IDataProvider<SnapshotFilter> LiteFilter { get; } = DataProviders.Create<SnapshotFilter>(null);

    private static Func<object> Constant(object value) => () => value;

    /// <summary>
    /// Builds on the first call and returns the same object afterwards. With this Lazy&lt;T&gt;
    /// constructor, a build that throws throws again on later calls.
    /// </summary>
    private static Func<object> Lazy(Func<object> create)
    {
      var lazy = new Lazy<object>(create);
      return () => lazy.Value;
    }

    private const string Help = @"Commands (a path is Root.Property[.Property...], with [N] for the N-th item; the default root is 'screen'):
  menu                      the home menu
  go N                      choose menu item N and show its screen
  show [PATH]               what a screen (or a part of it) shows; roots: screen, header, options, footer, temporary, lite, actions, runtimes, session
  set PATH VALUE            write a field (true/false, numbers, names of choices, text; #N takes item N of the field's list)
  do PATH [ARGUMENT]        press a button (run a command; a link's button takes its link)
  template KIND PATH [ARGS] create a template: standalone, coreclr, mono, unity or unreal, for the program at PATH
  lite-filter TYPE [FILES]  the lite list's snapshot filter: All, Sampling, TimeBased (or none), less the snapshot files FILES (a|b)
  quit                      leave";

    private static bool Execute(string[] words, ITargetSelectorModel targets)
    {
      switch (words[0])
      {
        case "quit":
          return false;
        case "help":
          Console.WriteLine(Help);
          return true;
        case "menu":
          PrintMenu();
          return true;
        case "go":
          // A missing number throws, and the loop reports it. The command then falls through to
          // printing the 'screen' root, because RootOf is not given the index.
          ourMenu.SelectedMenuItemIndex.Value = int.Parse(words[1]);
          break;
        case "show":
          break;
        case "set":
          // 'set PATH' with no value writes an empty string.
          Set(words[1], words.Length > 2 ? words[2] : string.Empty);
          break;
        case "do":
          // A path that does not end at a command throws InvalidCastException.
          var command = (ICommand) Resolve(words[1]);
          // A third word is passed as a plain string. Only when it is absent does the link rule
          // apply: 'do Item[0].Open' resolves 'Item[0]' and passes it if it is a BaseLink.
          object argument = words.Length > 2 ? words[2] : null;
          // A link's button takes the link itself, as the tutorials view binds it.
          if (argument == null && words[1].LastIndexOf('.') is var dot && dot > 0 && Unwrap(Resolve(words[1].Substring(0, dot))) is BaseLink link)
            argument = link;
          // CanExecute is asked first, so a disabled button prints a note instead of running.
          if (!command.CanExecute(argument))
            Console.WriteLine("(the button is disabled)");
          else
            command.Execute(argument);
          break;
        case "template":
          // The words after the command are joined and split again into kind, path and rest.
          // 'template mono /app/x -a -b' gives kind mono, path /app/x and arguments "-a -b".
          targets.AddProfilingTemplate(CreateTemplate(string.Join(' ', words.Skip(1)).Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)), true);
          break;
        // With no type, or 'none', the filter becomes null. Otherwise the type is parsed ignoring
        // case, and files are split on '|'. For example, 'lite-filter sampling a.dtp|b.dtp' names
        // two files to leave out.
        case "lite-filter":
          ((IDataController<SnapshotFilter>) LiteFilter).Value = words.Length < 2 || words[1] == "none"
            ? null : new SnapshotFilter(Enum.Parse<SnapshotType>(words[1], true),
              words.Length > 2 ? words[2].Split('|').Select(FileSystemPath.Parse) : null);
          break;
        default:
          Console.WriteLine("unknown command; type 'help'");
          return true;
      }
      // Pumps first, so deferred updates caused by the command reach the models before printing.
      DataPipeDispatcher.Pump();
      // 'show PATH' prints that path, 'lite-filter' prints 'lite', and 'go' prints 'screen'. Other
      // commands print the whole root their path starts from: 'set header.Name x' prints all of
      // 'header'.
      Print(words[0] == "show" && words.Length > 1 ? words[1] : words[0] == "lite-filter" ? "lite" : RootOf(words.Length > 1 && words[0] != "go" ? words[1] : "screen"));
      return true;
    }

    private static IProfilingTemplate CreateTemplate(string[] words)
    {
      // An unknown kind throws. A missing path fails at words[1], and the loop reports that as an
      // error.
      ProfilingTemplateBase template = words[0] switch
      {
        "standalone" => new StandaloneProfilingTemplate(),
        "coreclr" => new CoreClrProfilingTemplate(),
        "mono" => new MonoProfilingTemplate(),
        "unity" => new UnityProfilingTemplate(),
        "unreal" => new UnrealProfilingTemplate(),
        _ => throw new ArgumentException($"unknown template kind {words[0]}")
      };
      template.ExecutablePath = words[1];
      template.Arguments = words.Length > 2 ? words[2] : null;
      return template;
    }

    /// <summary>
    /// Brackets and later parts are cut off before the lookup: 'options.Items[2].Name' gives
    /// 'options', and 'Foo.Bar' falls back to 'screen'.
    /// </summary>
    private static string RootOf(string path) => path.Split('.')[0].Split('[')[0] is var root && ourRoots.ContainsKey(root) ? root : "screen";

    private static void PrintMenu()
    {
      // '*' marks the item at the selected index.
      for (var i = 0; i < ourMenu.MenuItems.Count; i++)
        Console.WriteLine($"{(ourMenu.SelectedMenuItemIndex.Value == i ? "*" : " ")} {i} {ourMenu.MenuItems[i].DisplayName}");
    }

    /// <summary>
    /// Follows a path from a root through properties, list items and the values that notifiers hold.
    /// </summary>
    private static object Resolve(string path)
    {
      // Parts are split on every dot, so no property name or index in a path can contain one.
      var parts = path.Split('.');
      object current;
      var start = 0;
      // A first part naming a root, such as 'header[0]', starts there and applies its index.
      // Otherwise the whole path is read from the 'screen' root, starting at parts[0].
      if (ourRoots.TryGetValue(parts[0].Split('[')[0], out var root))
      {
        current = Index(root(), parts[0]);
        start = 1;
      }
      else
        current = ourRoots["screen"]();
      foreach (var part in parts.Skip(start))
      {
        // Unwrapping before each step lets a path step through a notifier: 'Selected.Name' reads
        // Selected.Value.Name.
        current = Unwrap(current);
        var name = part.Split('[')[0];
        // FindProperty throws ArgumentException when the name is missing or the owner is null, and
        // the loop reports it.
        current = Index(FindProperty(current, name).GetValue(current), part);
      }
      return current;
    }

    /// <summary>
    /// A property a view reads through an interface the object implements explicitly counts too.
    /// </summary>
    private static PropertyInfo FindProperty(object owner, string name) =>
      owner?.GetType().GetProperties().Concat(owner.GetType().GetInterfaces().SelectMany(i => i.GetProperties()))
        .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)
      ?? throw new ArgumentException($"no '{name}' on {owner?.GetType().Name ?? "null"}");

    private static object Index(object value, string part)
    {
      var open = part.IndexOf('[');
      if (open < 0)
        return value;
      // One index per part: 'Items[2]' gives 2.
      var index = int.Parse(part.Substring(open + 1).TrimEnd(']'));
      // The value is unwrapped before enumeration, so a notifier holding a list can be indexed.
      // ElementAt throws past the end.
      return ((IEnumerable) Unwrap(value)).Cast<object>().ElementAt(index);
    }

    private static object Unwrap(object value)
    {
      // Loops because a notifier may hold a provider. It stops at null, at a string, or at the
      // first object implementing neither interface.
      while (value != null && !(value is string))
      {
        var notifier = value.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType &&
          (i.GetGenericTypeDefinition() == typeof(IDataNotifier<>) || i.GetGenericTypeDefinition() == typeof(IDataProvider<>)));
        if (notifier == null)
          return value;
        value = notifier.GetProperty("Value").GetValue(value);
      }
      return value;
    }

    private static void Set(string path, string text)
    {
      // A path without a dot writes a property of the current screen.
      var dot = path.LastIndexOf('.');
      var owner = dot < 0 ? ourRoots["screen"]() : Resolve(path.Substring(0, dot));
      owner = Unwrap(owner);
      var name = path.Substring(dot + 1);
      var property = FindProperty(owner, name);
      var field = property.GetValue(owner);
      // When the field is a writeable notifier or controller, its Value is written and the text is
      // parsed as its T. Otherwise the property itself is set, with the property's type.
      var writeable = field?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType &&
        (i.GetGenericTypeDefinition() == typeof(IWriteableDataNotifier<>) || i.GetGenericTypeDefinition() == typeof(IDataController<>)));
      var type = writeable?.GetGenericArguments()[0] ?? property.PropertyType;
      object value;
      if (text.StartsWith("#"))
      {
        // The N-th item of the list that offers this field's choices: a sibling property holding items of its type.
        var index = int.Parse(text.Substring(1));
        // Every public property of the owner is read and unwrapped. The list is the first
        // non-string enumerable whose first item fits the type; '#2' takes its third item. With no
        // such list, First throws.
        var list = owner.GetType().GetProperties().Select(p => Unwrap(p.GetValue(owner))).OfType<IEnumerable>()
          .Where(l => !(l is string)).Select(l => l.Cast<object>().ToList())
          .First(l => l.Count > 0 && type.IsInstanceOfType(l[0]));
        value = list[index];
      }
      else
        value = Parse(text, type);
      if (writeable != null)
        writeable.GetProperty("Value").SetValue(field, value);
      else
        property.SetValue(owner, value);
    }

    private static object Parse(string text, Type type)
    {
      // A nullable type parses as its underlying type, so an int? field takes "5" as 5.
      type = Nullable.GetUnderlyingType(type) ?? type;
      if (type == typeof(string)) return text;
      if (type.IsEnum) return Enum.Parse(type, text, true);
      if (type == typeof(FileSystemPath)) return FileSystemPath.Parse(text);
      // Numbers and booleans go through Convert.ChangeType, which uses the current culture.
      return Convert.ChangeType(text, type);
    }

    private static void Print(string path)
    {
      var value = Resolve(path);
      Console.WriteLine($"[{path}]");
      // Reference equality keeps objects with their own Equals from being taken for one another.
      // One set serves the whole print.
      PrintValue(value, "  ", 0, new HashSet<object>(ReferenceEqualityComparer.Instance));
    }

    private static void PrintValue(object value, string indent, int depth, HashSet<object> seen)
    {
      value = Unwrap(value);
      // Leaf values print on one line through Describe.
      if (value == null || value is string || value.GetType().IsPrimitive || value is Enum || value is DateTime || value is TimeSpan
          || value is Guid || value is FileSystemPath || value is IconId || value is Type)
      {
        Console.WriteLine($"{indent}{Describe(value)}");
        return;
      }
      // The object is added to the set before the depth is checked. An object seen before, or one
      // deeper than 6, prints only its type name and any DisplayName, which ends cycles.
      if (!seen.Add(value) || depth > 6)
      {
        var name = value.GetType().GetProperty("DisplayName")?.GetValue(value);
        Console.WriteLine($"{indent}{value.GetType().Name}{(name == null ? "" : $" \"{name}\"")}");
        return;
      }
      // Any other enumerable prints its count, then each item one level deeper.
      if (value is IEnumerable list)
      {
        var items = list.Cast<object>().ToList();
        Console.WriteLine($"{indent}{items.Count} item(s)");
        for (var i = 0; i < items.Count; i++)
        {
          Console.WriteLine($"{indent}[{i}]");
          PrintValue(items[i], indent + "  ", depth + 1, seen);
        }
        return;
      }
      // Only public, non-indexed instance properties are listed, minus the names in ourHidden.
      var properties = value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
        .Where(p => p.GetIndexParameters().Length == 0 && !ourHidden.Contains(p.Name)).ToList();
      // By operator precedence, an object prints its ToString when it has no listed properties, or
      // when it declares its own ToString and is not the top value.
      if (properties.Count == 0 || value.GetType().GetMethod("ToString", Type.EmptyTypes)?.DeclaringType != typeof(object) && depth > 0)
      {
        Console.WriteLine($"{indent}{value}");
        return;
      }
      Console.WriteLine($"{indent}{value.GetType().Name}");
      foreach (var property in properties)
      {
        object propertyValue;
        try
        {
          // A getter that throws shows its message in place of a value instead of stopping the
          // print.
          propertyValue = property.GetValue(value);
        }
        catch (TargetInvocationException e)
        {
          propertyValue = $"(error: {e.InnerException?.Message})";
        }
        if (propertyValue is ICommand command)
        {
          // A command prints as a button, marked disabled when CanExecute(null) is false.
          Console.WriteLine($"{indent}  {property.Name}: button{(command.CanExecute(null) ? "" : " (disabled)")}");
          continue;
        }
        var unwrapped = Unwrap(propertyValue);
        // Errors is given the wrapped field, not the unwrapped value, since the data errors belong
        // to the notifier.
        if (unwrapped == null || unwrapped is string || unwrapped.GetType().IsPrimitive || unwrapped is Enum || unwrapped is DateTime
            || unwrapped is TimeSpan || unwrapped is FileSystemPath || unwrapped is Guid || unwrapped is IconId)
          Console.WriteLine($"{indent}  {property.Name}: {Describe(unwrapped)}{Errors(propertyValue)}");
        else
        {
          Console.WriteLine($"{indent}  {property.Name}:");
          PrintValue(unwrapped, indent + "    ", depth + 1, seen);
        }
      }
    }

    /// <summary>
    /// Properties with these names are skipped at every depth.
    /// </summary>
    private static readonly HashSet<string> ourHidden = new HashSet<string> { "Activator", "Initializer", "LazyDataContext", "Id", "Search", "Comparer" };

    // What a view shows beside a field that reports data errors (INotifyDataErrorInfo).
    private static string Errors(object field) => field is INotifyDataErrorInfo { HasErrors: true } errors
      ? $"  (error: {string.Join("; ", errors.GetErrors("Value").Cast<object>())})" : "";

    /// <summary>
    /// Null prints as "(none)", strings are quoted, and dates use the universal sortable pattern.
    /// </summary>
    private static string Describe(object value) => value switch
    {
      null => "(none)",
      string s => $"\"{s}\"",
      DateTime d => d.ToString("u"),
      _ => value.ToString()
    };
  }
}
