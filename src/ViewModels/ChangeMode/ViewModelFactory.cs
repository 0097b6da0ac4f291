/*
 * Resolves the view model for an entry point by asking the Builder for a unit keyed by the
 * descriptor's view model type. A resolved main-content view model is returned wrapped in
 * TopLevelProfilingVm, and anything else is returned as is. When resolution fails it throws
 * InvalidOperationException.
 */
using System;
using JetBrains.Annotations;
using BeatyBit.Armature.Core;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
  [UsedImplicitly]
  public class ViewModelFactory : IViewModelFactory
  {
    private readonly Builder myBuilder;

    public ViewModelFactory([NotNull] Builder builder)
    {
      myBuilder = builder;
    }

    public object Build([NotNull] IEntryPointDescriptor descriptor)
    {
      var viewModelType = descriptor.ViewModelType;
      // The unit is identified by type alone, with null as its second part.
      var unitId = new UnitId(viewModelType, null);
      var r = myBuilder.BuildUnit(unitId, null);
      if (r.HasValue)
        return WrapViewModelIfNecessary(r.Value);

      throw new InvalidOperationException($"Couldn't resolve viewModel of {viewModelType} for {descriptor}");
    }

    private static object WrapViewModelIfNecessary(object viewModel)
    {
      // Only IProfilingMainContentVm results are wrapped; each call creates a new wrapper around
      // the resolved instance.
      return viewModel is IProfilingMainContentVm content
        ? new TopLevelProfilingVm(content)
        : viewModel;
    }
  }
}
