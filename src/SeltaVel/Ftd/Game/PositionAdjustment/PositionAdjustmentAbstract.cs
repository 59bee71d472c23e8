/*
 * Searches for a placement that passes terrain and clearance checks, retrying at random points
 * around the start when a candidate is rejected. Subclasses supply terrain altitude, the things to
 * avoid and the intersection test. Setting WaterDepthRequired or LandHeightRequired switches on
 * the matching check, and water depth wins when both are set.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Game.PositionAdjustment
{
	public abstract class PositionAdjustmentAbstract
	{
		/// <summary>
		/// Flags only gain bits through the two setters; nothing in this class clears them.
		/// </summary>
		private AdjustFor _flags = AdjustFor.Nothing;
		private float _waterDepthRequired = 0;
		private float _landHeightRequired = 0;

		/// <summary>
		/// Optional hook taking the iteration and the random offset and returning the offset to
		/// use.
		/// </summary>
		public System.Func<Int32, Vector3, Vector3> GetSpawnPointOffset = null;
		public Func<Vector3, Quaternion> RotatePlacementByRandomOffset;
		public System.Random Rng = new System.Random();
		
		public bool DisallowVerticalStacking { get; set; }

		public float WaterDepthRequired
		{
			get { return _waterDepthRequired; }
			set
			{
				_waterDepthRequired = value;
				_flags |= AdjustFor.WaterDepth;
			}
		}

		public float LandHeightRequired
		{
			get { return _landHeightRequired; }
			set
			{
				_landHeightRequired = value;
				_flags |= AdjustFor.LandHeight;
			}
		}

		public RepositionState Adjust(
			ref Vector3d universalPosition,
			ref Quaternion universalRotation,
			ref float maximumRangeInOut,
			float marginSize,
			ref int maxIterationsInOut)
		{
			Vector3d startPosition = universalPosition;
			Quaternion startRotation = universalRotation;

			for (int i = 0; i < maxIterationsInOut; i++)
			{
				bool rejected = false;

				if (_flags.HasAFlagNoGarbage(AdjustFor.WaterDepth))
				{
					float terrainHeight = GetTerrainAltitude(universalPosition);
					// Terrain must lie at least WaterDepthRequired below zero; depth 50 rejects
					// terrain at -30 and accepts -60.
					if (terrainHeight > -WaterDepthRequired)
					{
						rejected = true;
					}
				}
				else if (_flags.HasAFlagNoGarbage(AdjustFor.LandHeight))
				{
					float terrainHeight = GetTerrainAltitude(universalPosition);
					if (terrainHeight < LandHeightRequired)
					{
						rejected = true;
					}
				}
				foreach (var avoidable in GetThingsToAvoid())
				{
					if (CheckIntersection(universalPosition, universalRotation, avoidable, marginSize))
					{
						rejected = true;
						break;
					}
				}

				// On success the iteration count used and the distance moved are written back for
				// the caller.
				if (!rejected)
				{
					// this was successful first go. Set array sizes for later
					if (i == 0)
					{
						maxIterationsInOut = i + 1;
						maximumRangeInOut = (float)(startPosition - universalPosition).magnitude;
						return RepositionState.WasAlreadyPlacedSuccessfully;
					}
					else
					{
						maxIterationsInOut = i + 1;
						maximumRangeInOut = (float)(startPosition - universalPosition).magnitude;
						return RepositionState.WasSuccessfullyPlaced;
					}
				}

				// Each retry is drawn around the original start, not the last rejected point,
				// using the range passed in.
				universalPosition = GetNewPoint(i, startPosition, maximumRangeInOut, ref universalRotation);
			}

			// Reached when every iteration fails, or none runs because maxIterationsInOut is zero
			// or less; position and rotation are restored, range reports zero and
			// maxIterationsInOut keeps its input.
			maximumRangeInOut = 0;
			universalPosition = startPosition;
			universalRotation = startRotation;
			return RepositionState.Failed;
		}

		protected abstract bool CheckIntersection(Vector3d universalPosition, Quaternion universalRotation, IAvoidable avoidable, float marginSize);
		protected abstract float GetTerrainAltitude(Vector3d universalPosition);
		protected abstract IEnumerable<IAvoidable> GetThingsToAvoid();

		protected Vector3d GetNewPoint(int iteration, Vector3d universalPosition, float maximumRange, ref Quaternion rotation)
		{
			// Random yaw and random distance up to maximumRange give a point on a horizontal disc
			// around the start.
			Vector3 positionOffset = QuaternionExtensions.Euler(0f, Rng.NextFloat(0, 360), 0f) * new Vector3(0f, 0f, Rng.NextFloat(0f, maximumRange));
			if (GetSpawnPointOffset != null)
			{
				positionOffset = GetSpawnPointOffset(iteration, positionOffset);
			}

			if (RotatePlacementByRandomOffset != null)
			{
				rotation = RotatePlacementByRandomOffset(positionOffset);
			}

			return universalPosition + (Vector3d)positionOffset;
		}
	}
}
