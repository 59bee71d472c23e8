/*
 * Gantry for size S missiles, using connection type 7.
 */
using SeltaVel.Ftd.Missiles;

public class GantrySmallLight : GantryAbstract
{
	public override ComponentContainer Components { get; } = new ComponentContainer(90u, MissileSize.S);

	protected override int ConnectionType => 7;
}
