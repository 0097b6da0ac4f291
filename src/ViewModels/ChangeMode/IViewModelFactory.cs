/*
 * Builds a view model object from an entry point descriptor.
 */
using JetBrains.dotTrace.Home.Presentation.Models.EntryPoint;

namespace JetBrains.dotTrace.Home.Presentation.ViewModels.ChangeMode
{
    public interface IViewModelFactory
    {
        object Build(IEntryPointDescriptor type);
    }
}
