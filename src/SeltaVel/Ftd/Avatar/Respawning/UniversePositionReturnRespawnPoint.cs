/*
 * A position source backed by an instance spawn point, resolved through InstanceSpecification.i on
 * every read rather than cached.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;

namespace SeltaVel.Ftd.Avatar.Respawning;

public class UniversePositionReturnRespawnPoint : UniversePositionReturnAbstract
{
    private readonly InstanceSpawnPoint _point;

    /// <summary>
    /// Falls back to a zero vector when the lookup fails, so Valid is needed to tell a failed
    /// lookup from a real origin position.
    /// </summary>
    public override Vector3d Position
    {
        get
        {
            Vector3d returnForce = Vector3d.Zero;
            if (_point.GetUniversePosition(InstanceSpecification.i, ref returnForce))
            {
                return returnForce;
            }
            return Vector3d.Zero;
        }
    }

    /// <summary>
    /// Runs the same lookup and throws away the position, keeping only whether it succeeded.
    /// </summary>
    public override bool Valid
    {
        get
        {
            Vector3d returnForce = Vector3d.Zero;
            return _point.GetUniversePosition(InstanceSpecification.i, ref returnForce);
        }
    }

    public UniversePositionReturnRespawnPoint(InstanceSpawnPoint point)
    {
        _point = point;
    }
}
