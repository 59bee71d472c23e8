/*
 * Block whose start-up also calls CarryThisWithUs with index 0 at mid level of detail.
 */
using SeltaVel.Common.CarriedObjects;

public class WindowBlock : Block
{
	public override void BlockStart()
	{
		base.BlockStart();
		CarryThisWithUs(0, LevelOfDetail.Mid);
	}
}
