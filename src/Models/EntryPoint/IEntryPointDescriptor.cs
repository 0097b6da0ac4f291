/*
 * Describes an entry point: its mode, optional switch data, the template type it restricts to, its
 * required view model type, and whether it supports only native applications.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint
{
    public interface IEntryPointDescriptor
    {
        EntryPointMode Mode { get; }
        [CanBeNull] SwitchModelData SwitchModelData { get; }

        Type RestrictedToProfilingTemplateType { get; }

        Type ViewModelType { [NotNull] get; }

        bool SupportsOnlyNativeApplications { get; }

    }
}
