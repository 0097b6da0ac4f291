/*
 * A sampling profiling type with no options that always reports Sampling. The Windows and Unix
 * sampling types derive from it.
 */
using System;
namespace JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes {
  public class NetSamplingProfilingTypeBase : IProfilingType {
    public ProfileType Type {
      get {
        return ProfileType.Sampling;
      }
    }

    public NetSamplingProfilingTypeBase() {
    }
  }
}
