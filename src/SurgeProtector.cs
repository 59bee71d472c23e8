/*
 * Declares a block type that adds nothing to Block.
 */
using SeltaVel.Blocks;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Core.Timing;

public class SurgeProtector : Block
{
}
