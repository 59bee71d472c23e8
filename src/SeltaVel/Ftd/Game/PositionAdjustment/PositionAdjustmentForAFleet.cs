using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Game.PositionAdjustment
{
	/// <summary>
	/// Places a whole fleet, so each candidate is checked using every force's box at its ideal spot
	/// within the fleet.
	/// </summary>
	public abstract class PositionAdjustmentForAFleet : PositionAdjustmentAbstract
	{
		protected readonly Fleet Fleet;

		protected PositionAdjustmentForAFleet(Fleet fleet)
		{
			Fleet = fleet;
		}

		protected override bool CheckIntersection(Vector3d universalPosition, Quaternion universalRotation, IAvoidable avoidable, float marginSize)
		{
			// our placement must not intersect with the bounding or ordered bounding box, but must take into account the size of all the forces in our fleet

			BoundingBox unit = avoidable.GetBoundingBoxUniversal();
			// The return value is ignored, so orderedUnit is tested for null instead.
			avoidable.GetOrderedBoundingBoxUniversal(out BoundingBox orderedUnit);

			foreach (var f in Fleet.forces)
			{
				// Builds this force's box as it would sit if the fleet were placed at the
				// candidate position and rotation.
				BoundingBox ourBox = new BoundingBox(Transforms.LocalToGlobal(f.IdealPositionInFleet, universalPosition, universalRotation).ToSingle(),
					Transforms.LocalRotationToGlobalRotation(f.IdealRotationInFleet, universalRotation), (float)f.minx, (float)f.miny, (float)f.minz, (float)f.maxx,
					(float)f.maxy, (float)f.maxz);

				if (unit.Intersection(ourBox, marginSize, DisallowVerticalStacking))
				{
					return true;
				}

				if (orderedUnit != null && orderedUnit.Intersection(ourBox, marginSize, DisallowVerticalStacking))
				{
					return true;
				}
			}

			return false;
		}
	}
}
