/*
 * Unreal profiling main content: it adds a templates list, a list of running processes to attach
 * to, and an advanced options block. These sit beside the core host options and start-profiling
 * parts that the base class takes. The constructor throws ArgumentNullException for any of the
 * three additions that is null. After that, each is exposed unchanged through a read-only
 * property.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  [UsedImplicitly]
  public class UnrealProfilingVm : ProfilingMainContentVmBase
  {
    /// <summary>
    /// Only the three lists and blocks are null-checked here; the other two arguments go straight
    /// to the base constructor.
    /// </summary>
    public UnrealProfilingVm([NotNull] ProfilingTemplatesListVm templatesList,
      [NotNull] RunningProcessesListVm attachList,
      [NotNull] DotTraceProfileAdvancedOptionsBlockVm advancedBlock,
      [NotNull] ICoreHostOptionsVm coreHostOptionsVm,
      [NotNull] IStartProfilingVm startProfiling
    ) : base(coreHostOptionsVm, startProfiling)
    {
      TemplatesList = templatesList ?? throw new ArgumentNullException(nameof(templatesList));
      AttachList = attachList ?? throw new ArgumentNullException(nameof(attachList));
      AdvancedBlock = advancedBlock ?? throw new ArgumentNullException(nameof(advancedBlock));
    }

    [NotNull]
    public ProfilingTemplatesListVm TemplatesList { get; }

    [NotNull] 
    public RunningProcessesListVm AttachList { get; }

    [NotNull]
    public DotTraceProfileAdvancedOptionsBlockVm AdvancedBlock { get; }
  }
}
