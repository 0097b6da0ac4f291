/*
 * Reports whether a profiling session is running by returning the sessions collection's
 * HasProfilingSession provider as IProfilingSession.IsActive.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Sessions;
using JetBrains.Profiler.Home.Presentation.Interface.Services;

namespace JetBrains.dotTrace.Home.Presentation.Services
{
  public class DotTraceProfilingSession : IProfilingSession
  {
    private readonly ISessionsCollection mySessionsCollection;

    public DotTraceProfilingSession([NotNull] ISessionsCollection sessionsCollection)
    {
      mySessionsCollection = sessionsCollection ?? throw new ArgumentNullException(nameof(sessionsCollection));
    }

    public IDataProvider<bool> IsActive => mySessionsCollection.HasProfilingSession;
  }
}
