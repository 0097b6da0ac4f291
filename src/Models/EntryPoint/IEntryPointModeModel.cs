/*
 * Publishes the current entry point mode and accepts requests to change it.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint
{
    public interface IEntryPointModeModel
    {
        IDataProvider<EntryPointMode> EntryPointMode { get; }
        void ChangeMode(EntryPointMode mode);
    }
}
