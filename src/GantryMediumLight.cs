/*
 * Gantry for size M missiles, using connection type 8.
 */
using SeltaVel.Ftd.Missiles;

public class GantryMediumLight : GantryAbstract
{
	public override ComponentContainer Components { get; } = new ComponentContainer(90u, MissileSize.M);

	protected override int ConnectionType => 8;
}
