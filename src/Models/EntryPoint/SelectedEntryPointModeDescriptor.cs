/*
 * Maps the model's current entry-point mode to its registered descriptor. Descriptors are indexed
 * by mode once at construction, so two descriptors sharing a mode make ToDictionary throw there. A
 * mode with no descriptor throws when the transform reaches it.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class SelectedEntryPointModeDescriptor
{
  public SelectedEntryPointModeDescriptor(IEntryPointModeModel model,
    IAllRegisteredInstances<IEntryPointDescriptor> factories)
  {
    var dist = factories.ToDictionary(f => f.Mode);
    Provider = model.EntryPointMode.Transform(t =>
    {
      if (!dist.TryGetValue(t, out var result))
        throw new InvalidOperationException($"Unexpected mode: {t}");

      return result;
    });
  }

  public IDataProvider<IEntryPointDescriptor> Provider { get; }
}
