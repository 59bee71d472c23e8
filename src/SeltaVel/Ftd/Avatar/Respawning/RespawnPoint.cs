/*
 * A named respawn location that pairs a position source with two linked ids and a force.
 */
using SeltaVel.Core;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Types;
using SeltaVel.Ftd;

namespace SeltaVel.Ftd.Avatar.Respawning;

public class RespawnPoint : IPoint
{
    public IUniversePositionReturn PointReturn { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// The constructor overwrites these -1 defaults, and AssociatedForce is left unset there, so it
    /// has to be assigned separately.
    /// </summary>
    public int LinkedId1 { get; set; } = -1;
    public int LinkedId2 { get; set; } = -1;
    public Force AssociatedForce { get; set; }

    public RespawnPoint(string name, IUniversePositionReturn pointReturn, int linkedId1, int linkedId2)
    {
        Name = name;
        PointReturn = pointReturn;
        LinkedId1 = linkedId1;
        LinkedId2 = linkedId2;
    }
}
