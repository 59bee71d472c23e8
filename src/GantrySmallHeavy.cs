/*
 * Gantry for size S missiles, using connection type 5.
 */
using SeltaVel.Ftd.Missiles;

public class GantrySmallHeavy : GantryAbstract
{
	public override ComponentContainer Components { get; } = new ComponentContainer(90u, MissileSize.S);

	protected override int ConnectionType => 5;
}
