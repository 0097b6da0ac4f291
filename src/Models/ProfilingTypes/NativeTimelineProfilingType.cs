/*
 * Base for timeline profiling types that also expose symbol paths. The constructor binds the
 * stored symbol-paths value from the product settings under the given lifetime and wraps it in a
 * two-way controller that translates between stored text and UI text. A stored marker becomes an
 * empty list and an empty stored value becomes null, with the reverse applied on writes.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.DotTrace.Features.Settings;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common;

namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public abstract class NativeTimelineProfilingType : TimelineProfilingTypeBase {
    protected NativeTimelineProfilingType(
     Lifetime lifetime,
     [NotNull] ProfilerProductSettings productSettings) {
      // Checked up front because productSettings is dereferenced immediately below.
      if (productSettings == null) {
        throw new ArgumentNullException(nameof(productSettings));
      }

      var props = productSettings
        .BindToContextLive(lifetime);
      var persistingSymbolServers = props
        .GetValueProperty(lifetime, (SymbolPathsSettingsKey s) => s.SymbolPaths, null)
        .ToDataController(lifetime);

      // Example reads: stored "<#empty#>" shows as "", stored "" shows as null, and stored "a;b"
      // passes through. Writes reverse this, storing null as "" and "" as the marker, so each UI
      // value round-trips to the stored form it came from.
      SymbolPaths = persistingSymbolServers.TransformToController(
        servers => {
          // empty value from settings -> serverlist contains only magic empty item
          // no value from settings -> just use alias, that build server list
          // else just return formatted serverlist
          return servers == "<#empty#>"
            ? string.Empty
            : servers == string.Empty
              ? null
              : servers;
        },
        servers => servers == null
          ? string.Empty
          : servers == string.Empty
            ? "<#empty#>"
            : servers,
        lifetime);
    }

    public IDataController<string> SymbolPaths {
      get;
    }
  }
}
