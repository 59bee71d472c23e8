/*
 * Tests placement of one box-shaped entity: the box is built once in the constructor, and each
 * intersection check moves it to the candidate pose before comparing it with the avoidable's
 * bounding box and, if present, its ordered bounding box.
 */
using System;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

namespace SeltaVel.Ftd.Game.PositionAdjustment
{
	public abstract class PositionAdjustmentSingleEntity : PositionAdjustmentAbstract
	{
		private readonly BoundingBox _box;

		protected override float GetTerrainAltitude(Vector3d pointUnderTest)
		{
			return StaticTerrainAltitude.AltitudeForUniversalPosition(pointUnderTest);
		}

		protected PositionAdjustmentSingleEntity(Vector3 min, Vector3 max)
		{
			// Equal min and max are allowed, giving a flat box on that axis.
			if (min.x > max.x) throw new ArgumentException(string.Format("Minimum x dimension {0} was larger than maximum x dimension {1}", (object)min.x, (object)max.x));
			if (min.y > max.y) throw new ArgumentException(string.Format("Minimum y dimension {0} was larger than maximum y dimension {1}", (object)min.y, (object)max.y));
			if (min.z > max.z) throw new ArgumentException(string.Format("Minimum z dimension {0} was larger than maximum z dimension {1}", (object)min.z, (object)max.z));
			_box = new BoundingBox(Vector3.zero, Quaternion.identity, min, max);
		}

		protected PositionAdjustmentSingleEntity(int size)
		{
			// Integer halving truncates, so size 5 gives a box from -2 to 2 on each axis.
			size /= 2;
			_box = new BoundingBox(Vector3.zero, Quaternion.identity, (float)-size, (float)-size, (float)-size, (float)size, (float)size, (float)size);
		}

		protected override bool CheckIntersection(Vector3d universalPosition, Quaternion universalRotation, IAvoidable avoidable, float marginSize)
		{
			// The shared box is repositioned on every call, so it reflects the last tested
			// candidate.
			_box.P = universalPosition.ToSingle();
			_box.R = universalRotation;

			BoundingBox unit = avoidable.GetBoundingBoxUniversal();
			if (unit.Intersection(_box, marginSize, DisallowVerticalStacking))
			{
				return true;
			}

			if (avoidable.GetOrderedBoundingBoxUniversal(out BoundingBox orderedUnit))
			{
				if (orderedUnit.Intersection(_box, marginSize, DisallowVerticalStacking))
				{
					return true;
				}
			}

			return false;
		}
	}
}
