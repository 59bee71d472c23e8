/*
 * Sniper particle cannon variant with a 0.8 damage multiplier and four rear inputs, one on each
 * side of the cell behind the block, all facing backwards.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class ParticleCannonSniperRearInputs : ParticleCannon
{
    public override float BaseDamageMultiplier => 0.8f;

    public override ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
    {
        new ParticleCannonConnectionPoint(new Vector3i(1, 0, -1), Vector3i.back),
        new ParticleCannonConnectionPoint(new Vector3i(-1, 0, -1), Vector3i.back),
        new ParticleCannonConnectionPoint(new Vector3i(0, 1, -1), Vector3i.back),
        new ParticleCannonConnectionPoint(new Vector3i(0, -1, -1), Vector3i.back)
    };
}
