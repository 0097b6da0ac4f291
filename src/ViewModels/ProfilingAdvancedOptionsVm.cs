/*
 * Builds the "advanced options" part of the profiling dialog. It keeps the selected meter kind
 * valid against the kinds the model currently offers, and it produces one options view model for
 * whichever profiling type is selected. ProfilingAdvancedOptionsVm reacts to
 * model.SelectedProfilingType and asks the nested visitor to build a view model matching the
 * concrete type. That view model is cached, so returning to a type restores the same instance. The
 * per-type classes below expose model flags merged with persisted UI state. The line-by-line
 * variants also add commands that open the symbol-search and filter dialogs under a child
 * lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Commands;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.ProductSettings;
using JetBrains.DotTrace.Common.Controls.Windows.Settings.SymbolSearchPolicy;
using JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Home.Presentation.Common;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.ViewModels;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Windows.Info;
using JetBrains.dotTrace.Home.Presentation.Models;
using JetBrains.dotTrace.Home.Presentation.Models.ProfilingTypes;
using JetBrains.dotTrace.Home.Presentation.ViewModels.Interfaces;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels {
  public class ProfilingAdvancedOptionsVm : IProfilingAdvancedOptionsVm {
    /// <summary>
    /// Cache of one options VM per profiling type, filled lazily and never cleared. It keeps each
    /// VM and its bindings alive for the outer lifetime, so a type's settings survive switching to
    /// another type and back.
    /// </summary>
    private readonly IDictionary<IProfilingType, IProfilingTypeOptionsVm> myTypeVms = new Dictionary<IProfilingType, IProfilingTypeOptionsVm>();

    public ProfilingAdvancedOptionsVm(
      Lifetime lifetime,
      [NotNull] IDialogService dialogService,
      [NotNull] IAsyncCommonFileDialogs fileDialogs,
      [NotNull] DotTraceProfilingOptionsModel model,
      [NotNull] IDataProvider<IHost> host,
      [NotNull] DotTraceProfilingUiState uiState,
      [NotNull] DotTraceProfilerProductSettings productSettings,
      IWriteableDataNotifier<bool> isManualMode,
      IWriteableDataNotifier<bool> isApiMode) {
        if (dialogService == null) throw new ArgumentNullException(nameof(dialogService));
        if (model == null) throw new ArgumentNullException(nameof(model));
        if (host == null) throw new ArgumentNullException(nameof(host));
        if (uiState == null) throw new ArgumentNullException(nameof(uiState));
        if (productSettings == null) throw new ArgumentNullException(nameof(productSettings));

        // On each change of the selected type, the cached VM is returned if present; otherwise a
        // visitor builds one and stores it. A disabled type maps to null, and that null is cached
        // too, since Dictionary accepts null values.
        ProfilingTypeOptions = model.SelectedProfilingType
          .TransformSafe<IProfilingType, IProfilingTypeOptionsVm>(type => {
            if (myTypeVms.TryGetValue(type, out var existingVm))
              return existingVm;

            var visitor = new ProfilingTypeVmVisitor(lifetime, dialogService, fileDialogs, host, uiState, productSettings, isManualMode, isApiMode);
            return myTypeVms[type] = visitor.Visit(type);
          }, null)
          .Publish();

        // The model is reset to Cpu before the pipelines below are built, so the fallback logic
        // starts from Cpu rather than from whatever value was left in the model.
        model.SelectedMeterKind.Value = MeterKind.Cpu;

        // The lambda keeps the prior kind whenever the new value is None, so the pipeline below
        // always has a last real choice to fall back on.
        var mapping = model.SelectedMeterKind.TransformWithPrevious((value, prev) => value == MeterKind.None ? prev : value);

        // The selection is reconciled whenever the available kinds change. A null list gives None;
        // a selection still in the list is kept; otherwise the last non-None choice is used if
        // present, else None. Example: kinds {Cpu, Memory}, selection None, last choice Cpu gives
        // Cpu; kinds {Memory}, selection Cpu, last Cpu gives None.
        model.MeterKinds.Combine<IEnumerable<MeterKind>, MeterKind, MeterKind, MeterKind>(model.SelectedMeterKind, mapping,
            (values, value, lastValue) => values == null ? MeterKind.None : values.Contains(value) ? value : values.Contains(lastValue) ? lastValue : MeterKind.None)
          .DeferUpdate()
          .Subscribe(lifetime, value => { model.SelectedMeterKind.Value = value; });

        MeterKinds = model.MeterKinds.Publish();
        // The view sees the model's kind only while it is among the offered kinds, and
        // default(MeterKind) otherwise. The result is also persisted through
        // uiState.SelectedMeterKind.
        SelectedMeterKind = model.SelectedMeterKind.Combine<MeterKind, IEnumerable<MeterKind>, MeterKind>(model.MeterKinds, (kind, kinds) => kinds != null && kinds.Contains(kind) ? kind : default(MeterKind))
          .DeferUpdate()
          .PublishWriteableWithUiState<MeterKind>(value =>
          {
            // A default value coming back from the view is not written to the model, so a view
            // that clears its selection does not wipe the model's choice.
            if (value != default(MeterKind))
              model.SelectedMeterKind.Value = value;
          }, uiState.SelectedMeterKind);
    }

    public IDataNotifier<IEnumerable<MeterKind>> MeterKinds { get; }
    public IWriteableDataNotifier<MeterKind> SelectedMeterKind { get; }

    public IDataNotifier<IProfilingTypeOptionsVm> ProfilingTypeOptions { get; }

    /// <summary>
    /// Maps each concrete profiling type to its options VM. Every VM it creates gets a new
    /// ControlProfilingVm wired to the same manual-mode and API-mode notifiers, so all types share
    /// those two flags.
    /// </summary>
    private class ProfilingTypeVmVisitor : ProfilingTypeVisitorBase<IProfilingTypeOptionsVm> {
      private readonly Lifetime myLifetime;
      private readonly IDialogService myDialogService;
      private readonly IAsyncCommonFileDialogs myFileDialogs;
      private readonly IDataProvider<IHost> myHost;
      private readonly DotTraceProfilingUiState myUIState;
      private readonly ProfilerProductSettings myProductSettings;
      private readonly IWriteableDataNotifier<bool> myIsManualMode;
      private readonly IWriteableDataNotifier<bool> myIsApiMode;

      public ProfilingTypeVmVisitor(
        Lifetime lifetime,
        [NotNull] IDialogService dialogService,
        [NotNull] IAsyncCommonFileDialogs fileDialogs,
        [NotNull] IDataProvider<IHost> host,
        [NotNull] DotTraceProfilingUiState uiState,
        [NotNull] DotTraceProfilerProductSettings productSettings,
        IWriteableDataNotifier<bool> isManualMode,
        IWriteableDataNotifier<bool> isApiMode) {
        myLifetime = lifetime;
        myDialogService = dialogService;
        myHost = host ?? throw new ArgumentNullException(nameof(host));
        myUIState = uiState ?? throw new ArgumentNullException(nameof(uiState));
        myProductSettings = productSettings ?? throw new ArgumentNullException(nameof(productSettings));
        myIsManualMode = isManualMode;
        myIsApiMode = isApiMode;
        myFileDialogs = fileDialogs;
      }

      /// <summary>
      /// A disabled type has no options, so ProfilingTypeOptions becomes null for it.
      /// </summary>
      public override IProfilingTypeOptionsVm Visit(DisabledProfilingType profilingType) {
        return null;
      }

      /// <summary>
      /// The Windows and Unix sampling VMs both receive NetSamplingState, so persisted sampling
      /// settings are shared between the two platforms.
      /// </summary>
      public override IProfilingTypeOptionsVm Visit(NetWinSamplingProfilingType profilingType) {
        return new SamplingWinProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.NetSamplingState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      public override IProfilingTypeOptionsVm Visit(NetUnixSamplingProfilingType profilingType) {
        return new SamplingUnixProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.NetSamplingState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      /// <summary>
      /// Both tracing variants use NetTracingLineState, so the inlining and accuracy flags persist
      /// across platforms.
      /// </summary>
      public override IProfilingTypeOptionsVm Visit(NetWinTracingProfilingType profilingType) {
        return new TracingWinProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.NetTracingLineState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      public override IProfilingTypeOptionsVm Visit(NetUnixTracingProfilingType profilingType) {
        return new TracingUnixProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.NetTracingLineState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      /// <summary>
      /// Line-by-line VMs also receive the dialog services, file dialogs and host, which their edit
      /// commands need.
      /// </summary>
      public override IProfilingTypeOptionsVm Visit(NetWinLineByLineProfilingType profilingType) {
        return new LineByLineWinProfilingTypeOptionsVm(myLifetime, myDialogService, myFileDialogs, profilingType, myHost, myUIState.NetLineByLineState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      public override IProfilingTypeOptionsVm Visit(NetUnixLineByLineProfilingType profilingType) {
        return new LineByLineUnixProfilingTypeOptionsVm(myLifetime, myDialogService, myFileDialogs, profilingType, myHost, myUIState.NetLineByLineState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      /// <summary>
      /// .NET Windows and Unix timeline share NetTimeLineState, while the Unreal type reuses the
      /// Windows timeline VM with its own UnrealTimeLineState.
      /// </summary>
      public override IProfilingTypeOptionsVm Visit(NetWinTimelineProfilingType profilingType) {
        return new TimelineWinProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.NetTimeLineState, myHost, myDialogService) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      public override IProfilingTypeOptionsVm Visit(UnrealWinTimelineProfilingType profilingType) {
        return new TimelineWinProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.UnrealTimeLineState, myHost, myDialogService) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      public override IProfilingTypeOptionsVm Visit(NetUnixTimelineProfilingType profilingType) {
        return new TimelineUnixProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.NetTimeLineState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      /// <summary>
      /// Mono and Unity on Windows use the same VM class but separate UI states. Mono Windows and
      /// Mono Unix share MonoTimelineState.
      /// </summary>
      public override IProfilingTypeOptionsVm Visit(MonoWinTimelineProfilingType profilingType) {
        return new MonoTimelineWinProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.MonoTimelineState, myHost, myDialogService) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      public override IProfilingTypeOptionsVm Visit(UnityWinTimelineProfilingType profilingType) {
        return new MonoTimelineWinProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.UnityTimelineState, myHost, myDialogService) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }

      public override IProfilingTypeOptionsVm Visit(MonoUnixTimelineProfilingType profilingType) {
        return new MonoTimelineUnixProfilingTypeOptionsVm(myLifetime, profilingType, myUIState.MonoTimelineState) { ControlProfiling = new ControlProfilingVm(myIsApiMode, myIsManualMode) };
      }
    }
  }

  public class SamplingWinProfilingTypeOptionsVm : ProfilingTypeOptionsBaseVm {
    public SamplingWinProfilingTypeOptionsVm(
      Lifetime lifetime,
      NetWinSamplingProfilingType model,
      NetSamplingUiState uiState)
    {
      // The model flag is joined with the saved UI-state value for the given lifetime and
      // published writable, so the view can toggle it.
      UseStackWalkSyncOnWindows = model.UseStackWalkSyncOnWindows.InjectUiState(uiState.UseStackWalkSyncOnWindows, lifetime).PublishWriteable();
    }

    public IWriteableDataNotifier<bool> UseStackWalkSyncOnWindows { get; }
  }

  public class SamplingUnixProfilingTypeOptionsVm : ProfilingTypeOptionsBaseVm {
    /// <summary>
    /// Takes the same arguments as the Windows variant but adds nothing beyond the base class.
    /// </summary>
    public SamplingUnixProfilingTypeOptionsVm(
      Lifetime lifetime,
      NetUnixSamplingProfilingType model,
      NetSamplingUiState uiState)
    {
    }
  }

  public class TracingWinProfilingTypeOptionsVm : TracingProfilingTypeOptionsVmBase {
    public TracingWinProfilingTypeOptionsVm(
      Lifetime lifetime,
      NetWinTracingProfilingType model,
      NetTracingUiState uiState) :
      base(lifetime, model, uiState)
    { }
  }

  public class TracingUnixProfilingTypeOptionsVm : TracingProfilingTypeOptionsVmBase {
    public TracingUnixProfilingTypeOptionsVm(
      Lifetime lifetime,
      NetUnixTracingProfilingType model,
      NetTracingUiState uiState) :
      base(lifetime, model, uiState)
    { }
  }

  /// <summary>
  /// Shared by both tracing VMs: it binds the inlining and high-accuracy flags to the tracing UI
  /// state in the same way as the sampling flag above.
  /// </summary>
  public abstract class TracingProfilingTypeOptionsVmBase : ProfilingTypeOptionsBaseVm {
    protected TracingProfilingTypeOptionsVmBase(
      Lifetime lifetime,
      NetTracingProfilingTypeBase model,
      NetTracingUiState uiState)
    {
      EnableInlining = model.EnableInlining.InjectUiState(uiState.EnableInlining, lifetime).PublishWriteable();
      HighAccuracy = model.HighAccuracy.InjectUiState(uiState.HighAccuracy, lifetime).PublishWriteable();
    }

    public IWriteableDataNotifier<bool> EnableInlining { get; }
    public IWriteableDataNotifier<bool> HighAccuracy { get; }
  }

  public class LineByLineWinProfilingTypeOptionsVm : LineByLineProfilingTypeOptionsVmBase {
    public LineByLineWinProfilingTypeOptionsVm(
      Lifetime lifetime,
      [NotNull] IDialogService dialogService,
      [NotNull] IAsyncCommonFileDialogs fileDialogs,
      [NotNull] NetWinLineByLineProfilingType model, 
      [NotNull] IDataProvider<IHost> host,
      NetLineByLineUiState uiState) :
      base(lifetime, dialogService, fileDialogs, model, host, uiState)
    {
    }
  }

  public class LineByLineUnixProfilingTypeOptionsVm : LineByLineProfilingTypeOptionsVmBase {
    public LineByLineUnixProfilingTypeOptionsVm(
      Lifetime lifetime,
      [NotNull] IDialogService dialogService,
      [NotNull] IAsyncCommonFileDialogs fileDialogs,
      [NotNull] NetUnixLineByLineProfilingType model, 
      [NotNull] IDataProvider<IHost> host,
      NetLineByLineUiState uiState) :
      base(lifetime, dialogService, fileDialogs, model, host, uiState)
    {
    }
  }

  /// <summary>
  /// Holds the services and model that its two dialog commands need after construction, plus the
  /// same two flags as tracing, bound to the line-by-line UI state.
  /// </summary>
  public abstract class LineByLineProfilingTypeOptionsVmBase : ProfilingTypeOptionsBaseVm {

    private readonly Lifetime myLifetime;
    [NotNull] private readonly IDialogService myDialogService;
    [NotNull] private readonly NetLineByLineProfilingTypeBase myModel;
    [NotNull] private readonly IDataProvider<IHost> myHost;
    [NotNull] private readonly IAsyncCommonFileDialogs myFileDialogs;

    protected LineByLineProfilingTypeOptionsVmBase(
      Lifetime lifetime,
      [NotNull] IDialogService dialogService,
      [NotNull] IAsyncCommonFileDialogs fileDialogs,
      [NotNull] NetLineByLineProfilingTypeBase model, 
      [NotNull] IDataProvider<IHost> host,
      NetLineByLineUiState uiState)
    {
      if (model == null) throw new ArgumentNullException(nameof(model));
      if (host == null) throw new ArgumentNullException(nameof(host));

      myLifetime = lifetime;
      myDialogService = dialogService;
      myModel = model;
      myHost = host;
      myFileDialogs = fileDialogs;

      // These flags are bound to NetLineByLineUiState, so they persist separately from the tracing
      // flags of the same name.
      EnableInlining = model.EnableInlining.InjectUiState(uiState.EnableInlining, lifetime).PublishWriteable();
      HighAccuracy = model.HighAccuracy.InjectUiState(uiState.HighAccuracy, lifetime).PublishWriteable();
      EditSymbolSearchPolicyCommand = new DelegateCommand(OnEditSymbolSearchPolicy);
      EditFiltersCommand = new DelegateCommand(OnEditFilters);
    }

    public DelegateCommand EditSymbolSearchPolicyCommand { get; }
    public DelegateCommand EditFiltersCommand { get; }

    public IWriteableDataNotifier<bool> EnableInlining { get; }
    public IWriteableDataNotifier<bool> HighAccuracy { get; }

    /// <summary>
    /// As an async void command handler, any exception from the dialog escapes to the
    /// synchronization context rather than to a caller. The page and dialog VMs live in a child of
    /// myLifetime, which is terminated once the dialog task completes, so their subscriptions end
    /// with the dialog or with the outer lifetime, whichever comes first.
    /// </summary>
    private async void OnEditSymbolSearchPolicy() {
      var lifetimeDef = new LifetimeDefinition(myLifetime);
      var symbolSearchPolicyPage = new SymbolSearchPolicyPageVm(lifetimeDef.Lifetime, myDialogService, myHost, myFileDialogs);
      var model = new SymbolSearchPolicyDialogModel(symbolSearchPolicyPage, false);
      var vm = new EditSymbolSearchPolicyVm(lifetimeDef.Lifetime, model);
      var dialogTask = myDialogService.ShowAsync(vm);
      await dialogTask;
      lifetimeDef.Terminate();
    }

    private async void OnEditFilters()
    {
      var lifetimeDef = new LifetimeDefinition(myLifetime);
      // The dialog VM receives the model's Filters and FilterMask directly, under a child lifetime
      // that ends once the dialog task completes.
      var vm = new EditCodeFiltersListVm(lifetimeDef.Lifetime, myDialogService, myModel.Filters, myModel.FilterMask);
      var dialogTask = myDialogService.ShowAsync(vm);
      await dialogTask;
      lifetimeDef.Terminate();
    }
  }
}
