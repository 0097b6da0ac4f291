/*
 * Represents a profiling type that cannot be used, holding which type it is and the reason its
 * creator passed in.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class DisabledProfilingType : IDisabledProfilingType, IProfilingType {
    public DisabledProfilingType(ProfileType type, string reason) {
      Type = type;
      Reason = reason;
    }

    public ProfileType Type { get; }
    public string Reason { get; }
  }
}
