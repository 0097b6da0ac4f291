/*
 * Marks this namespace's components as requiring the dotTrace zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.DataStructures.Zones;

namespace JetBrains.dotTrace.Home.Presentation.FUS
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IDotTraceZone>
    {
    }
}
