/*
 * Scatter particle cannon with a 30 by 30 degree field of fire, inputs above and behind, and one
 * extra shot per arm for every full 10 of reload time.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class ParticleCannonScatter : ParticleCannon
{
    public override float HorizontalFieldOfFire => 30f;

    public override float VerticalFieldOfFire => 30f;

    public override float BaseDamageMultiplier => 1f;

    public override float BaseAttenuationMultiplier => 2f;

    /// <summary>
    /// For example, a reload time of 25 gives 1 + 2 = 3 shots; anything below 10 gives 1.
    /// </summary>
    public override int ShotsPerArm => 1 + Mathf.FloorToInt(this.ReloadTime / 10f);

    public override ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
    {
        new ParticleCannonConnectionPoint(new Vector3i(0, 1, 0), Vector3i.up),
        new ParticleCannonConnectionPoint(new Vector3i(0, 0, -1), Vector3i.back)
    };
}
