/*
 * Places one box-shaped entity clear of every force the force manager holds, with terrain altitude
 * and the box supplied by the single-entity base class.
 */
using System.Collections.Generic;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

namespace SeltaVel.Ftd.Game.PositionAdjustment
{
	public class PositionAdjustmentFtdSingleEntity : PositionAdjustmentSingleEntity
	{
		protected override IEnumerable<IAvoidable> GetThingsToAvoid()
		{
			return ForceManager.Instance.forces;
		}

		public PositionAdjustmentFtdSingleEntity(Vector3 min, Vector3 max) : base(min, max)
		{
			
		}

		public PositionAdjustmentFtdSingleEntity(int size) : base(size)
		{
			
		}
	}
}
