/*
 * Entry point choices; NotSelected is the zero default value.
 */
namespace JetBrains.dotTrace.Home.Presentation.Models.EntryPoint
{
    public enum EntryPointMode
    {
        NotSelected,
        General,
        Unity,
        Unreal,
    }
}
