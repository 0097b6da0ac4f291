/*
 * Precomputes, for each template-restricted entry point, the profiling types its template allows.
 * For every descriptor with a template type, the constructor creates that template and asks the
 * configuration for its profiling types. It keeps only those that are not IDisabledProfilingType.
 * Unrestricted modes get no entry, so TryGetSupportedTypes returns false for them and
 * SupportedModes yields null.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Profiler.Home.Presentation.Models;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class SupportedProfilingTypes : ISupportedProfilingTypes
{
  private readonly
    Dictionary<EntryPointMode, IReadOnlyCollection<IProfilingType>> mySupportedProfilingTypes =
      new();

  public SupportedProfilingTypes(IAllRegisteredInstances<IEntryPointDescriptor> descriptors, [NotNull] IDotTraceProfilingConfiguration profilingConfiguration, SelectedEntryPointModeDescriptor selectedDescriptor)
  {
    foreach (var t in descriptors)
    {
      if (t.RestrictedToProfilingTemplateType != null)
      {
        // The cast relies on the template type implementing IProfilingTemplate, which
        // LimitedModeDescriptor's constraints guarantee together with a parameterless constructor.
        var template = (IProfilingTemplate)Activator.CreateInstance(t.RestrictedToProfilingTemplateType);
        var supportedProfilingTypes = new HashSet<IProfilingType>();
        foreach (var type in profilingConfiguration.GetProfilingTypes(template))
          if(type is not IDisabledProfilingType)
          {
            supportedProfilingTypes.Add(type);
          }

        // Add throws if two restricted descriptors share a mode. If every type is disabled, an
        // empty set is still stored.
        mySupportedProfilingTypes.Add(t.Mode, supportedProfilingTypes);
      }
    }

    SupportedModes = selectedDescriptor.Provider.Transform(descriptor =>
      TryGetSupportedTypes(descriptor.Mode, out var types) ? types : null);
  }

  public IDataProvider<IEnumerable<IProfilingType>> SupportedModes { get; }

  public bool TryGetSupportedTypes(EntryPointMode descriptorMode, out IReadOnlyCollection<IProfilingType> supportedTypes)
  {
    return mySupportedProfilingTypes.TryGetValue(descriptorMode, out supportedTypes);
  }
}
