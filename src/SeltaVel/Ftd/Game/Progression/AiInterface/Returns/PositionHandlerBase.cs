/*
 * Sets a universal position's height to a desired altitude, when one is given, and clamps it
 * between a floor and floor plus maxAltitude.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Progression.AiInterface.Returns
{
	public class PositionHandlerBase
	{
		protected Vector3 PositionAdjustment(int index, Vector3d suggestedPosition, float desiredAltitude, float maxAltitude)
		{
			this.AdjustPosition(maxAltitude, desiredAltitude, ref suggestedPosition);
			return suggestedPosition.ToSingle();
		}

		protected void AdjustPosition(float maxAltitude, float desiredAltitude, ref Vector3d position)
		{
			float terrainAltitude = StaticTerrainAltitude.AltitudeForUniversalPosition(position);
			// Floor is 2 above terrain or the water level, whichever is higher; terrain -50, water
			// 0 gives 0.
			float floor = Math.Max(terrainAltitude + 2f, WorldSpecification.i.Physics.WaterLevel);
			// -1 means keep the current height.
			if (desiredAltitude != -1f)
			{
				position.y = desiredAltitude;
			}

			position.y = Clamping.Clamp(position.y, floor, floor + maxAltitude);
		}
	}
}
