/*
 * A timeline profiling type with no options of its own. It only reports Timeline.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class MonoUnixTimelineProfilingType : IProfilingType {
    public ProfileType Type {
      get {
        return ProfileType.Timeline;
      }
    }
  }
}
