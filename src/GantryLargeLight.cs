/*
 * A large light gantry that passes a feeler to the base check only when the launchpad it last came
 * from shares its local rotation.
 */
using SeltaVel.Ftd.Missiles;

public class GantryLargeLight : GantryAbstract
{
	public override ComponentContainer Components { get; } = new ComponentContainer(90u, MissileSize.L);

	protected override int ConnectionType => 9;

	protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
	{
		if (Feeler.lastLaunchPad.LocalRotation == LocalRotation)
		{
			return base.CheckAccessToFeeler(Feeler);
		}
		return false;
	}
}
