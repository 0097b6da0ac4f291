/*
 * Keeps the selected profiling type consistent with an entry point. ApplyEntryPoint acts only for
 * modes that have a supported-type list, which are the template-restricted ones. It compares
 * runtime types rather than instances, and if the current selection's type is absent it selects
 * the first listed type. Modes without a list leave the selection as it is.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class EntryPointStateFixer
{
  private readonly ISupportedProfilingTypes mySupportedProfilingTypes;
  private readonly DotTraceProfilingOptionsModel myProfilingOptionsModel;

  public EntryPointStateFixer([NotNull] ISupportedProfilingTypes supportedProfilingTypes,
    [NotNull] DotTraceProfilingOptionsModel profilingOptionsModel)
  {
    mySupportedProfilingTypes = supportedProfilingTypes ?? throw new ArgumentNullException(nameof(supportedProfilingTypes));
    myProfilingOptionsModel = profilingOptionsModel ?? throw new ArgumentNullException(nameof(profilingOptionsModel));
  }

  public void ApplyEntryPoint(IEntryPointDescriptor descriptor)
  {
    if (mySupportedProfilingTypes.TryGetSupportedTypes(descriptor.Mode, out var types))
    {
      if (!types.Select(t => t.GetType()).Contains(myProfilingOptionsModel.SelectedProfilingType.Value.GetType()))
        myProfilingOptionsModel.SelectedProfilingType.Value = types.First();
    }
  }
}
