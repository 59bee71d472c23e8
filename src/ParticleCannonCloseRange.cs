/*
 * Close-range particle cannon with a 35 by 35 degree field of fire, 1.2 damage and 3 attenuation
 * multipliers, a fire point 0.6 ahead of the block and one input directly behind it.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class ParticleCannonCloseRange : ParticleCannon
{
    public override float HorizontalFieldOfFire => 35f;

    public override float VerticalFieldOfFire => 35f;

    public override float BaseDamageMultiplier => 1.2f;

    public override float BaseAttenuationMultiplier => 3f;

    /// <summary>
    /// extraMargin pushes the point further out: a margin of 0.4 gives 1.0 along the forward
    /// direction.
    /// </summary>
    public override Vector3 GetFirePoint(float extraMargin = 0f) => (this.GameWorldPosition + this.GameWorldForwards * (0.6f + extraMargin));

    public override ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
    {
        new ParticleCannonConnectionPoint(new Vector3i(0, 0, -1), Vector3i.back)
    };
}
