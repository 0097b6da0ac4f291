/*
 * Validates a profiling options model by registering three rules keyed by property name: process
 * filter, profiling type and meter kind. Each rule is a data provider that yields an error string
 * or the default when the value is acceptable. The profiling-type rule runs fixed checks first. It
 * then hands the selected type to a nested visitor, whose answer depends on the control mode only
 * for the Unix .NET timeline type.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Home.Presentation.Models.Persistence;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;

namespace JetBrains.dotTrace.Home.Presentation.Validation
{
  public class ProfilingOptionsValidationController
    : ValidationController, IProfilingOptionsValidationController
  {
    private const string IncompatibleProfilingType = "Incompatible profiling type";
    private const string IncompatibleProcessFilter = "Incompatible process filter";

    public ProfilingOptionsValidationController(Lifetime lifetime, [NotNull] DotTraceProfilingOptionsModel model)
      : base(lifetime)
    {
      if (model == null) throw new ArgumentNullException(nameof(model));

      // True when no process filter is selected.
      var isProcessFilterCurrentProcess = model.SelectedProcessFilter.Transform(d => d == null);
      // Applies only while process filters are enabled: a missing selection, or one not present in
      // ProcessFilters, reports the error. For example, if the selected filter is removed from the
      // list while filters are on, the rule yields "Incompatible process filter".
      RegisterDataControllerRule(nameof(model.SelectedProcessFilter),
        isProcessFilterCurrentProcess
          .And(model.IsProcessFiltersEnabled)
          .If(IncompatibleProcessFilter)
          .Else(model.SelectedProcessFilter
            .Transform(d => !model.ProcessFilters.Contains(d))
            .And(model.IsProcessFiltersEnabled)
            .If(IncompatibleProcessFilter).ElseDefault()));

      // Created once per controller; it keeps the control-mode controller so its Unix timeline
      // answer can follow later mode changes.
      var profilingTypeValidator = new ProfilingTypeVisitorValidation(model.ProfilingControlMode);
      // Checks in order: a null or disabled type is an error, then a type missing from
      // ProfilingTypes is an error, and only then does the visitor supply the type-specific
      // provider for the selected type.
      RegisterDataControllerRule(nameof(model.SelectedProfilingType),
        model.SelectedProfilingType
          .Transform(d => d == null || d is DisabledProfilingType)
          .If(IncompatibleProfilingType)
          .Else(model.ProfilingTypes
            .CombineSafe(
              model.SelectedProfilingType,
              (types, type) => !types.Contains(type))
            .If(IncompatibleProfilingType)
            .Else(
              model.SelectedProfilingType
                .Select(d => profilingTypeValidator.Visit(d)))));

      // The rule applies only when a profiling type is selected. An empty MeterKinds list never
      // yields an error. With a non-empty list, None gives "Time measurements is not specified"
      // and any kind outside the list gives "Incompatible time measurements". For example, with
      // MeterKinds {A} and A selected there is no error. The result passes through Defer(50).
      RegisterDataControllerRule(nameof(model.SelectedMeterKind),
        model.SelectedMeterKind
          .Transform(model.SelectedProfilingType, (meterKind, type) => type != null)
          .If(model.MeterKinds
            .CombineSafe(model.SelectedMeterKind.Transform(d => (object) d),
              (values, value) =>
              {
                // The meter kind was boxed to object above for CombineSafe and is unboxed back
                // here.
                var meterKind = (MeterKind) value;
                return !values.IsEmpty() && meterKind == MeterKind.None
                  ? "Time measurements is not specified"
                  : !values.IsEmpty() && !values.Contains(meterKind)
                    ? "Incompatible time measurements"
                    : null;
              })
          ).Defer(50));
    }

    /// <summary>
    /// Maps each profiling type to a provider of an error string; a null provider means the type
    /// raises no extra error.
    /// </summary>
    private class ProfilingTypeVisitorValidation : ProfilingTypeVisitorBase<IDataProvider<string>>
    {
      private readonly IDataController<ControlKind> myProfilingControlMode;

      public ProfilingTypeVisitorValidation([NotNull] IDataController<ControlKind> profilingControlMode)
      {
        myProfilingControlMode = profilingControlMode ?? throw new ArgumentNullException(nameof(profilingControlMode));
      }

      public override IDataProvider<string> Visit(DisabledProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      public override IDataProvider<string> Visit(NetWinSamplingProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      public override IDataProvider<string> Visit(NetUnixSamplingProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      public override IDataProvider<string> Visit(NetWinTracingProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      public override IDataProvider<string> Visit(NetUnixTracingProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      public override IDataProvider<string> Visit(NetWinLineByLineProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      public override IDataProvider<string> Visit(NetUnixLineByLineProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      /// <summary>
      /// Shared by the .NET and Unreal Windows timeline visits, so both get the same result.
      /// </summary>
      private static IDataProvider<string> BuildWinTimelineErrorProvider(NativeTimelineProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      public override IDataProvider<string> Visit(NetWinTimelineProfilingType profilingType)
      {
        return BuildWinTimelineErrorProvider(profilingType);
      }

      public override IDataProvider<string> Visit(UnrealWinTimelineProfilingType profilingType)
      {
        return BuildWinTimelineErrorProvider(profilingType);
      }

      /// <summary>
      /// Reports ApiControlModeDisabled whenever the control mode is anything other than
      /// default(ControlKind); at the default value the provider yields no error.
      /// </summary>
      public override IDataProvider<string> Visit(NetUnixTimelineProfilingType profilingType)
      {
        return myProfilingControlMode.Transform(d => d != default(ControlKind))
          .IfTrue(NetUnixTimelineProfilingType.ApiControlModeDisabled)
          .ElseDefault();
      }

      public override IDataProvider<string> Visit(MonoWinTimelineProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }

      /// <summary>
      /// Reuses the Mono Windows timeline visit, so a Unity type is validated exactly like a Mono
      /// one.
      /// </summary>
      public override IDataProvider<string> Visit(UnityWinTimelineProfilingType profilingType)
      {
        return Visit((MonoWinTimelineProfilingType) profilingType);
      }

      public override IDataProvider<string> Visit(MonoUnixTimelineProfilingType profilingType)
      {
        return DataProviders.Null<string>();
      }
    }
  }
}
