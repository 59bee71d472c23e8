/*
 * A particle cannon input given as a block-relative offset and facing, mapped into construct space
 * by applying the block's rotation to the offset and adding its position.
 */
using SeltaVel.Core.Types;

public class ParticleCannonConnectionPoint
{
    public Vector3i offset;
    public Vector3i direction;

    public ParticleCannonConnectionPoint(Vector3i offset, Vector3i direction)
    {
        this.offset = offset;
        this.direction = direction;
    }

    public Vector3i GetLocalPosition(Block block)
    {
        // For an unrotated block at (5,5,5), offset (0,0,-1) gives (5,5,4).
        return block.LocalPosition + block.LocalRotation * this.offset;
    }
}
