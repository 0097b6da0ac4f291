/*
 * Describes one profiling type for the type picker, with a display name, description, icon and
 * access key checked non-null up front. Whether it is enabled and why it is disabled are derived
 * from the shared list of enabled types and republished as notifiers, recomputed whenever that
 * list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.UI.Icons;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels
{
  public class ProfilingTypeVm : IViewModel
  {
    public ProfilingTypeVm(ProfileType type, [NotNull] string accessKey,
      [NotNull] IDataProvider<IEnumerable<IProfilingType>> enabledTypes, [NotNull] string displayName,
      [NotNull] string description, [NotNull] IconId icon)
    {
      if (accessKey == null) throw new ArgumentNullException(nameof(accessKey));
      if (enabledTypes == null) throw new ArgumentNullException(nameof(enabledTypes));
      if (displayName == null) throw new ArgumentNullException(nameof(displayName));
      if (description == null) throw new ArgumentNullException(nameof(description));
      if (icon == null) throw new ArgumentNullException(nameof(icon));
      Type = type;
      AccessKey = accessKey;

      DisplayName = displayName;
      Description = description;
      Icon = icon;

      // True only if some entry of this type is not an IDisabledProfilingType; a null list gives
      // false. If the list holds only a disabled entry of this type, the result is false.
      IsEnabled = enabledTypes.Transform(
          types => types?.Where(d => !(d is IDisabledProfilingType)).Any(d => d.Type == Type) ?? false)
        .Publish();
      // Takes the Reason of the first disabled entry matching this type, or null when there is
      // none or the list is null. For example, a disabled entry of this type with reason "x"
      // yields "x" while IsEnabled stays false.
      DisableReason = enabledTypes.Transform(types =>
        types?.OfType<IDisabledProfilingType>().Where(d => d.Type == Type).FirstOrDefault()?.Reason).Publish();
    }

    public ProfileType Type { get; }
    public IDataNotifier<bool> IsEnabled { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public IconId Icon { get; set; }
    public IDataNotifier<string> DisableReason { get; set; }
    public string AccessKey { get; }
  }
}
