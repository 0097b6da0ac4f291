/*
 * Derives the default mode and the supported modes from all registered descriptors. Every
 * descriptor's mode goes into the set. If exactly one descriptor has a mode other than
 * NotSelected, that mode is the default. Otherwise the default is NotSelected and membership in
 * the set decides support. With no such descriptor, construction throws.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

[UsedImplicitly]
public class EntryPointModeOptions
{
  private readonly JetHashSet<EntryPointMode> mySupportedModes;

  public EntryPointModeOptions(IAllRegisteredInstances<IEntryPointDescriptor> descriptors)
  {
    var foundNotEmptyMode = false;
    mySupportedModes = new JetHashSet<EntryPointMode>();
    foreach (var descriptor in descriptors)
    {
      mySupportedModes.Add(descriptor.Mode);
      if (descriptor.Mode != EntryPointMode.NotSelected)
      {
        if (!foundNotEmptyMode)
        {
          foundNotEmptyMode = true;
          DefaultMode = descriptor.Mode;
          MoreThanOneNotEmptyModeSupported = false;
        }
        else
        {
          // A second non-empty descriptor resets the default. For example, General followed by
          // Unity gives NotSelected, and any later descriptors keep it there. Two descriptors with
          // the same non-empty mode also land here.
          DefaultMode = EntryPointMode.NotSelected;
          MoreThanOneNotEmptyModeSupported = true;
        }
      }
    }

    if (!foundNotEmptyMode)
      throw new InvalidOperationException(
        "No non-empty descriptors were found, but at least one is required.");
  }

  public EntryPointMode DefaultMode { get; }
  public bool MoreThanOneNotEmptyModeSupported { get; }

  public bool IsModeSupported(EntryPointMode mode)
  {
    // With a single non-empty mode, only that mode passes, so a registered NotSelected is rejected
    // even though it is in the set.
    return MoreThanOneNotEmptyModeSupported ? mySupportedModes.Contains(mode) : DefaultMode == mode;
  }
}
