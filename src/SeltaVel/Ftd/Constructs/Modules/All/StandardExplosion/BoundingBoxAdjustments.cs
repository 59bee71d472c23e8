/*
 * Pulls an explosion centre that lies outside a main construct's bounding box back to the edge of
 * that box, padded by one cell. For each axis it moves the centre, it shrinks the radius by the
 * distance moved along that axis and writes the new radius back into the damage description.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageModels;


namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	public static class BoundingBoxAdjustments
	{
		public static Vector3i MoveToArrayAndReduceRadius(MainConstruct theMainConstruct, Vector3i aPinitial, ExplosionDamageDescription dd)
		{
			float damageRadius = dd.Radius;
			// The radius is copied into a local so it can be passed by ref, then stored back into
			// the description.
			Vector3i result = MoveToBoundingBoxAndReduceRadius(aPinitial, ref damageRadius, theMainConstruct.MinBoundingBoxInMainArray, theMainConstruct.MaxBoundingBoxInMainArray);
			dd.Radius = damageRadius;

			return result;
		}

		private static Vector3i MoveToBoundingBoxAndReduceRadius(Vector3i aPinitial, ref float radius, Vector3i minBoundingBox, Vector3i maxBoundingBox)
		{
			// Widens the box by one cell on every side, so a centre just outside the blocks is
			// left where it is.
			minBoundingBox -= 1;
			maxBoundingBox += 1;

			if (aPinitial.x < minBoundingBox.x)
			{
				// Example: with min x 0, padded to -1, a centre at x -5 adds -4 to the radius and
				// moves to x -1.
				radius += (aPinitial.x - minBoundingBox.x);
				aPinitial.x = minBoundingBox.x;
			}
			else if (aPinitial.x > maxBoundingBox.x)
			{
				// Each axis subtracts its own overshoot, so a corner move shrinks the radius by
				// the sum of the three distances, not by the straight-line distance.
				radius -= (aPinitial.x - maxBoundingBox.x);
				aPinitial.x = maxBoundingBox.x;
			}

			if (aPinitial.y < minBoundingBox.y)
			{
				radius += (aPinitial.y - minBoundingBox.y);
				aPinitial.y = minBoundingBox.y;
			}
			else if (aPinitial.y > maxBoundingBox.y)
			{
				radius -= (aPinitial.y - maxBoundingBox.y);
				aPinitial.y = maxBoundingBox.y;
			}

			if (aPinitial.z < minBoundingBox.z)
			{
				radius += (aPinitial.z - minBoundingBox.z);
				aPinitial.z = minBoundingBox.z;
			}
			else if (aPinitial.z > maxBoundingBox.z)
			{
				radius -= (aPinitial.z - maxBoundingBox.z);
				aPinitial.z = maxBoundingBox.z;
			}

			return aPinitial;
		}
	}
}
