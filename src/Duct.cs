/*
 * Reports another block as blocking propulsion unless its forward axis is collinear with this
 * duct's.
 */
using SeltaVel.Core.Types;

public class Duct : Block
{
	public override bool BlocksPropulsion(Block B)
	{
		return !Vector3i.Collinear(B.LocalForward, base.LocalForward);
	}
}
