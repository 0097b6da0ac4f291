/*
 * Supplies the profiling-template filter for the selected entry point, recomputed through the
 * transform when the selected descriptor changes. A descriptor restricted to a template type gets
 * a filter built from that type. An unrestricted one, such as General or NotSelected, gets
 * ProfilingTemplateFilters.Everything.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Profiler.Home.Presentation.Interface.Models;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class EntryPointModeProfilingTemplateFilterContainer : IProfilingTemplateFilterContainer
{
  public EntryPointModeProfilingTemplateFilterContainer(SelectedEntryPointModeDescriptor currentDescriptor)
  {
    Provider = currentDescriptor.Provider.Transform<IEntryPointDescriptor, IProfilingTemplateFilter>(
      factory => factory.RestrictedToProfilingTemplateType != null
        ? ProfilingTemplateFilters.Build(factory.RestrictedToProfilingTemplateType)
        : ProfilingTemplateFilters.Everything);
  }

  public IDataProvider<IProfilingTemplateFilter> Provider { get; }
}
