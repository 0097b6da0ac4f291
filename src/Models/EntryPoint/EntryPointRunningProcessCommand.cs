/*
 * CreateTemplateSupported is true only while the selected descriptor has no restricted template
 * type, so Unity and Unreal, both LimitedModeDescriptor subclasses, turn it off.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class EntryPointRunningProcessCommand : IRunningProcessCommand
{
  public EntryPointRunningProcessCommand(
    SelectedEntryPointModeDescriptor selection)
  {
    CreateTemplateSupported = selection.Provider.Transform(d => d.RestrictedToProfilingTemplateType == null);
  }

  public IDataProvider<bool> CreateTemplateSupported { get; }
}
