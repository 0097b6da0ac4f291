/*
 * Unity profiling main content: it adds a templates list and an advanced options block to the core
 * host options and start-profiling parts handled by the base class. Both additions are required,
 * and the constructor throws ArgumentNullException when either is null. After construction they
 * are exposed unchanged through read-only properties.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  [UsedImplicitly]
  public class UnityProfilingVm : ProfilingMainContentVmBase
  {
    /// <summary>
    /// Only templatesList and advancedBlock are null-checked here; the other two arguments go
    /// straight to the base constructor.
    /// </summary>
    public UnityProfilingVm([NotNull] ProfilingTemplatesListVm templatesList,
      [NotNull] DotTraceProfileAdvancedOptionsBlockVm advancedBlock,
      [NotNull] ICoreHostOptionsVm coreHostOptionsVm,
      [NotNull] IStartProfilingVm startProfiling
    )
    : base(coreHostOptionsVm, startProfiling)
    {
      TemplatesList = templatesList ?? throw new ArgumentNullException(nameof(templatesList));
      AdvancedBlock = advancedBlock ?? throw new ArgumentNullException(nameof(advancedBlock));
    }

    [NotNull]
    public ProfilingTemplatesListVm TemplatesList { get; }
    
    [NotNull]
    public DotTraceProfileAdvancedOptionsBlockVm AdvancedBlock { get; }
  }
}
