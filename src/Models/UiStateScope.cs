/*
 * Scope of the UI state; Default is the zero value.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models
{
    public enum UiStateScope
    {
        Default,
        UnitTests,
    }
}
