/*
 * A plain spectate target holding a display name and a position source. SpectatorPoints fills it
 * with a force-backed position and a "name [faction]" label.
 */
using SeltaVel.Core;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Types;
using SeltaVel.Ftd;

namespace SeltaVel.Ftd.Avatar.Respawning;

public class SpectationPoint : IPoint
{
    public string Name { get; set; }
    public IUniversePositionReturn PointReturn { get; set; }

    public SpectationPoint(string name, IUniversePositionReturn pos)
    {
        Name = name;
        PointReturn = pos;
    }
}
