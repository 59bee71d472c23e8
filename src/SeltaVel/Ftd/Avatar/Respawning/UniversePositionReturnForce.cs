/*
 * A position source that reads a force's universal position afresh on each access and stays valid
 * until the force is deleted.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Types;
using SeltaVel.Ftd;

namespace SeltaVel.Ftd.Avatar.Respawning;

public class UniversePositionReturnForce : UniversePositionReturnAbstract
{
    private readonly Force _force;

    public override Vector3d Position => _force.GetUniversalPositionOfForce(true);

    public override bool Valid => !_force.Deleted;

    public UniversePositionReturnForce(Force force)
    {
        _force = force;
    }
}
