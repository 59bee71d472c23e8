/*
 * Sniper particle cannon variant with a 0.8 damage multiplier, four inputs set in a pinwheel one
 * layer forward of the block facing up, right, down and left, plus one input directly behind.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class ParticleCannonSniperAsymmetric : ParticleCannon
{
    public override float BaseDamageMultiplier => 0.8f;

    public override ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
    {
        new ParticleCannonConnectionPoint(new Vector3i(-1, 2, 1), Vector3i.up),
        new ParticleCannonConnectionPoint(new Vector3i(2, 1, 1), Vector3i.right),
        new ParticleCannonConnectionPoint(new Vector3i(1, -2, 1), Vector3i.down),
        new ParticleCannonConnectionPoint(new Vector3i(-2, -1, 1), Vector3i.left),
        new ParticleCannonConnectionPoint(new Vector3i(0, 0, -1), Vector3i.back)
    };
}
