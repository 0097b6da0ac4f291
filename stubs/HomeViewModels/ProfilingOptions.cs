// Stand-in for the profiler home host's profiling screen view models (the host cannot be had here).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using JetBrains.Application.UI.Commands;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Home.Presentation.Interface.ViewModels;
using JetBrains.Profiler.Home.Presentation.Models;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.Validation;
using JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Launcher;

namespace JetBrains.Profiler.Home.Presentation.ViewModels
{
  /// <summary>
  /// Options block of the profiling screen: how profiling is controlled, through the profiled
  /// program's API (control kind Manual) or by hand from the profiler (the default kind).
  /// </summary>
  public abstract class ProfilingOptionsVmBase : IViewModel
  {
    protected ProfilingOptionsVmBase(Lifetime lifetime, IDialogService dialogService, IProfilingOptionsModel model,
      IDataProvider<IHost> host, IProfilingUiState uiState)
    {
      if (model == null) throw new ArgumentNullException(nameof(model));
      if (uiState == null) throw new ArgumentNullException(nameof(uiState));
      if (dialogService == null) throw new ArgumentNullException(nameof(dialogService));
      if (host == null) throw new ArgumentNullException(nameof(host));

      // The control kind starts from the remembered one and is remembered on change.
      var controlKind = model.ProfilingControlMode.InjectUiState(uiState.SelectedControlKind, lifetime);
      IsApiMode = controlKind.Transform(kind => kind == ControlKind.Manual)
        .PublishWriteable(isApi => controlKind.Value = isApi ? ControlKind.Manual : default(ControlKind));
      IsManualMode = controlKind.Transform(kind => kind != ControlKind.Manual)
        .PublishWriteable(isManual => controlKind.Value = isManual ? default(ControlKind) : ControlKind.Manual);
    }

    public IWriteableDataNotifier<bool> IsApiMode { get; }
    public IWriteableDataNotifier<bool> IsManualMode { get; }
  }

  /// <summary>
  /// Shows the messages of a validation controller's failing rules.
  /// </summary>
  public class ValidationVm : IViewModel
  {
    public ValidationVm(IValidationController validationController)
    {
      if (validationController == null) throw new ArgumentNullException(nameof(validationController));
      Messages = validationController.Errors.Publish();
      HasErrors = validationController.Errors.Transform(errors => errors != null && errors.Count > 0).Publish();
    }

    public IDataNotifier<IReadOnlyList<string>> Messages { get; }
    public IDataNotifier<bool> HasErrors { get; }
  }

  /// <summary>
  /// Edits the options of the profiler core host.
  /// </summary>
  public class CoreHostOptionsVm : ICoreHostOptionsVm, IViewModel
  {
    public CoreHostOptionsVm(IDialogService dialogService, ICoreHostOptionsProvider options)
    {
      if (dialogService == null) throw new ArgumentNullException(nameof(dialogService));
      Options = options ?? throw new ArgumentNullException(nameof(options));
      EditHostAndCoreOptionsCommand = new DelegateCommand(async () =>
        await dialogService.ShowContentDialog(this, null, new DialogOptions { WindowTitle = "Host and Core Options" }));
    }

    public ICoreHostOptionsProvider Options { get; }
    public ICommandContainer EditHostAndCoreOptionsCommand { get; }
  }

  /// <summary>
  /// Start: fires the before-profiling signal, stops when validation fails, else launches the configuration.
  /// </summary>
  public class StartProfilingVm : IStartProfilingVm
  {
    public StartProfilingVm(IStartProfilingSignal signal, IProfilingOptionsValidationController validation,
      IProfileConfigurationProvider configurationProvider, IProfilingLauncher launcher)
    {
      if (signal == null) throw new ArgumentNullException(nameof(signal));
      if (validation == null) throw new ArgumentNullException(nameof(validation));
      if (configurationProvider == null) throw new ArgumentNullException(nameof(configurationProvider));
      if (launcher == null) throw new ArgumentNullException(nameof(launcher));
      StartProfilingCommand = DataProviders.True.ToCommand(() =>
      {
        signal.BeforeProfilingSignal.Fire();
        if (validation.Validate())
          launcher.Profile(configurationProvider.GetProfileConfiguration());
      });
    }

    public ICommand StartProfilingCommand { get; }
  }

  /// <summary>
  /// The General mode's profiling screen: what to profile (a template or a running process), how, and Start.
  /// </summary>
  public class ProfilingVm : ContentMenuItemBase, IViewModel
  {
    public ProfilingVm(MenuItemActivator activator, IMenuItemInitializer initializer,
      ProfilingTemplatesListVm templatesList, RunningProcessesListVm attachList, IProfileOptionsVm options,
      IStartProfilingHeaderVm header, IStartProfilingVm startProfiling, ICoreHostOptionsVm coreHostOptions,
      IRemoteConnectionVm remoteConnection)
      : base(activator, initializer)
    {
      AccessKey = "fp";
      TemplatesList = templatesList ?? throw new ArgumentNullException(nameof(templatesList));
      AttachList = attachList ?? throw new ArgumentNullException(nameof(attachList));
      Options = options ?? throw new ArgumentNullException(nameof(options));
      Header = header ?? throw new ArgumentNullException(nameof(header));
      StartProfiling = startProfiling ?? throw new ArgumentNullException(nameof(startProfiling));
      CoreHostOptions = coreHostOptions ?? throw new ArgumentNullException(nameof(coreHostOptions));
      RemoteConnection = remoteConnection ?? throw new ArgumentNullException(nameof(remoteConnection));
    }

    public override Guid Id => HomeMenuItemConstants.ProfileId;
    public override string DisplayName => "Profile";

    public ProfilingTemplatesListVm TemplatesList { get; }
    public RunningProcessesListVm AttachList { get; }
    public IProfileOptionsVm Options { get; }
    public IStartProfilingHeaderVm Header { get; }
    public IStartProfilingVm StartProfiling { get; }
    public ICoreHostOptionsVm CoreHostOptions { get; }
    public IRemoteConnectionVm RemoteConnection { get; }
    public ICommand StartProfilingCommand => StartProfiling.StartProfilingCommand;
  }
}

namespace JetBrains.Profiler.Home.Presentation.ViewModels.Interfaces
{
  /// <summary>
  /// Validation of the profiling options.
  /// </summary>
  public class ProfilingOptionsValidationVm : ValidationVm
  {
    public ProfilingOptionsValidationVm(IProfilingOptionsValidationController validationController) : base(validationController)
    {
    }
  }
}
