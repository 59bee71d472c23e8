/*
 * Plain link in the laser network whose tooltip, when linked, adds the laser's cavity and
 * firepower stats.
 */
using UnityEngine;
using SeltaVel.Ui.Tips;

public class LaserConnector : LaserComponent
{
	protected override int ConnectionType => 0;

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);

		if (!LinkedUp) return;
		Node.GoverningBlock.AppendCavityStatsWithFirepower(tip, 400);
	}
}
