/*
 * Vertical particle cannon with a narrow 10 degree horizontal and wide 60 degree vertical field of
 * fire, focus factors of 0.5 and 2 for those axes, and two stacked rear inputs.
 */
using SeltaVel.Core.Types;

public class ParticleCannonVertical : ParticleCannon
{
    public override float HorizontalFieldOfFire => 10f;

    public override float VerticalFieldOfFire => 60f;

    public override float HorizontalFocusFactor => 0.5f;

    public override float VerticalFocusFactor => 2f;

    public override float BaseDamageMultiplier => 1f;

    public override float BaseAttenuationMultiplier => 2f;

    /// <summary>
    /// Inputs sit behind the block's own cell and the cell above it.
    /// </summary>
    public override ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
    {
        new ParticleCannonConnectionPoint(new Vector3i(0, 0, -1), Vector3i.back),
        new ParticleCannonConnectionPoint(new Vector3i(0, 1, -1), Vector3i.back)
    };
}
