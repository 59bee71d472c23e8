/*
 * Places a whole fleet so that none of its forces' boxes collides with forces of other fleets from
 * the global force manager, using static terrain altitude.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ftd.Terrain;

namespace SeltaVel.Ftd.Game.PositionAdjustment
{
	public class PositionAdjustmentFtdForAFleet : PositionAdjustmentForAFleet
	{
		public PositionAdjustmentFtdForAFleet(Fleet fleet) : base(fleet)
		{
		}

		protected override float GetTerrainAltitude(Core.Types.Vector3d universalPosition)
		{
			return StaticTerrainAltitude.AltitudeForUniversalPosition(universalPosition);
		}

		protected override IEnumerable<IAvoidable> GetThingsToAvoid()
		{
			return ForceManager.Instance.forces.Where(t => t.Fleet != Fleet);
		}
	}
}
