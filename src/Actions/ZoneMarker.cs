/*
 * Marks this namespace as requiring the interactive UI environment zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotTrace.Home.Presentation.Actions
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IUIInteractiveEnvZone>
    {
    }
}
