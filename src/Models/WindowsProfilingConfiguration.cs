/*
 * Supplies the fixed list of profiling template types offered on Windows. Every configuration
 * instance returns the same static array.
 */
using System;
using System.Collections.Generic;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Models.ProfilingTemplates;

namespace JetBrains.dotTrace.Home.Presentation.Models
{
  public class WindowsProfilingConfiguration : IProfilingConfiguration
  {
    /// <summary>
    /// The entries keep the order written here, from standalone first to Unity last, and that is
    /// the order any caller enumerating the property gets.
    /// </summary>
    private static readonly IEnumerable<Type> ourProfilingTemplatesTypes = new[]
    {
      typeof(StandaloneProfilingTemplate),
      typeof(CoreClrProfilingTemplate), 
      typeof(IisProfilingTemplate),
      typeof(IisExpressProfilingTemplate),
      typeof(WindowsServiceProfilingTemplate),
      typeof(WcfHostProfilingTemplate),
      typeof(WinRtProfilingTemplate),
      typeof(NetProcessProfilingTemplate),
      typeof(MonoProfilingTemplate),
      typeof(UnityProfilingTemplate),
    };
    /// <summary>
    /// Returns the shared static array itself, typed as IEnumerable&lt;Type&gt;, rather than a
    /// copy.
    /// </summary>
    public IEnumerable<Type> AllProfilingTemplatesTypes => ourProfilingTemplatesTypes;
  }
}
