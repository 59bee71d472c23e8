/*
 * Places one box-shaped entity among the forces of one fleet, skipping one excluded force, with
 * terrain altitude read from the static terrain map.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

namespace SeltaVel.Ftd.Game.PositionAdjustment
{
	public class PositionAdjustmentFtdFleet : PositionAdjustmentSingleEntity
	{
		private readonly Fleet _fleet;
		private readonly Force _forceToExclude;

		public PositionAdjustmentFtdFleet(Fleet fleet, Force forceToExclude, Vector3 min, Vector3 max) : base(min, max)
		{
			_fleet = fleet;
			this._forceToExclude = forceToExclude;
		}

		public PositionAdjustmentFtdFleet(Fleet fleet, Force forceToExclude, int size) : base(size)
		{
			this._fleet = fleet;
			this._forceToExclude = forceToExclude;
		}

		protected override float GetTerrainAltitude(Vector3d pointUnderTest)
		{
			return StaticTerrainAltitude.AltitudeForUniversalPosition(pointUnderTest);
		}

		protected override IEnumerable<IAvoidable> GetThingsToAvoid()
		{
			// Where is deferred, so the fleet's force list is read afresh each time Adjust
			// enumerates the avoidables.
			return _fleet.forces.Where(t => t != _forceToExclude);
		}
	}
}
