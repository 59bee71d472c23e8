/*
 * Sniper particle cannon variant with a 0.8 damage multiplier and four inputs two cells out along
 * each side axis, one layer forward, facing outward.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class ParticleCannonSniperSymmetric : ParticleCannon
{
    public override float BaseDamageMultiplier => 0.8f;

    public override ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
    {
        new ParticleCannonConnectionPoint(new Vector3i(0, 2, 1), Vector3i.up),
        new ParticleCannonConnectionPoint(new Vector3i(2, 0, 1), Vector3i.right),
        new ParticleCannonConnectionPoint(new Vector3i(0, -2, 1), Vector3i.down),
        new ParticleCannonConnectionPoint(new Vector3i(-2, 0, 1), Vector3i.left)
    };
}
