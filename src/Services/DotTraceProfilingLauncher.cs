/*
 * Adapts the session launcher to IProfilingLauncher, so that each Profile call starts a new
 * session with the given configuration.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Common.SnapshotManagement.Statistics;
using JetBrains.DotTrace.Sessions.ShellComponents.InrenalLauncher;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Launcher;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class DotTraceProfilingLauncher : IProfilingLauncher
  {
    private readonly DotTraceSessionLauncher myLauncher;

    public DotTraceProfilingLauncher([NotNull] DotTraceSessionLauncher launcher)
    {
      myLauncher = launcher ?? throw new ArgumentNullException(nameof(launcher));
    }

    /// <summary>
    /// The session is tagged with SnapshotOpenReason.AbAfterProfiling, which the launcher receives
    /// together with the configuration.
    /// </summary>
    public void Profile(ProfileConfiguration configuration)
    {
      myLauncher.StartNewSession(configuration, SnapshotOpenReason.AbAfterProfiling);
    }
  }
}
