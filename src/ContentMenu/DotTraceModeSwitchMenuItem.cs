/*
 * Menu item that takes its display name, access key, id, activator and initializer from a general
 * profiling view model, while its data context comes from the selected entry point descriptor. For
 * each descriptor the provider yields, the state fixer first applies that entry point, and the
 * view model factory then builds the content object. This order means the applied state is already
 * in place when the view model is built.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.UI.Actions;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;
using JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode;
using JetBrains.Profiler.Home.Presentation.Services;
using JetBrains.Profiler.Home.Presentation.ViewModels;

namespace JetBrains.dotTrace.Home.Presentation.ContentMenu
{
    [UsedImplicitly]
    public class DotTraceModeSwitchMenuItem : IContentMenuItem
    {
        private readonly ProfilingVm myGeneralMode;
        
        public DotTraceModeSwitchMenuItem([NotNull] ProfilingVm defaultUi, 
                                          [NotNull] SelectedEntryPointModeDescriptor selectedDescriptor,
                                          [NotNull] EntryPointStateFixer stateFixer,
                                          [NotNull] IViewModelFactory viewModelFactory)
        {
            // Every argument is checked before any field or pipeline is set up, so a null argument
            // fails construction outright.
            if (selectedDescriptor == null) throw new ArgumentNullException(nameof(selectedDescriptor));
            if (stateFixer == null) throw new ArgumentNullException(nameof(stateFixer));
            if (viewModelFactory == null) throw new ArgumentNullException(nameof(viewModelFactory));
            myGeneralMode = defaultUi ?? throw new ArgumentNullException(nameof(defaultUi));
            LazyDataContext = PublishEx.Publish(selectedDescriptor.Provider.Transform<IEntryPointDescriptor, object>(descriptor =>
                {
                    stateFixer.ApplyEntryPoint(descriptor);
                    return viewModelFactory.Build(descriptor);
                }));
        }

        /// <summary>
        /// Identity and activation members forward to the general mode view model on each read
        /// rather than copying its values once.
        /// </summary>
        public string DisplayName => myGeneralMode.DisplayName;
        public string AccessKey => myGeneralMode.AccessKey;
        public Guid Id => myGeneralMode.Id;
        public IMenuItemActivator Activator => myGeneralMode.Activator;
        public IMenuItemInitializer Initializer => myGeneralMode.Initializer;
        public IDataNotifier<object> LazyDataContext { get; }
    }
}
