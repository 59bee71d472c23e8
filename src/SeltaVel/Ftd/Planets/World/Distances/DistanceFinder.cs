/*
 * Answers distance queries between nearby board tiles from three precomputed connection grids. It
 * picks the grid by DistanceType and scans the source tile's connections for one whose
 * TargetSection matches the destination.
 */
using System;
using System.Linq;

using SeltaVel.StrategicAi.AIWorld;

using JetBrains.Annotations;

namespace SeltaVel.Ftd.Planets.World.Distances
{
	/// <summary>
	/// A computed cache of distance between boards.
	/// </summary>
	public class DistanceFinder : IDistance
	{
		private readonly int _w;
		private readonly int _h;

		[NotNull] public PathfindingConnectionSerializable[,][] WaterDistances { get; }
		[NotNull] public PathfindingConnectionSerializable[,][] LandDistances { get; }
		[NotNull] public PathfindingConnectionSerializable[,][] FlyingDistances { get; }

		public bool IsValid { get; } = true;

		public DistanceFinder([NotNull] PathfindingConnectionSerializable[,][] waterDistances, [NotNull] PathfindingConnectionSerializable[,][] landDistances, [NotNull] PathfindingConnectionSerializable[,][] flyingDistances)
		{
			WaterDistances = waterDistances;
			LandDistances = landDistances;
			FlyingDistances = flyingDistances;

			// If any grid is missing, the finder is marked invalid, and GetDistance then returns 1
			// for every pair.
			if (WaterDistances == null || LandDistances == null || FlyingDistances == null)
			{
				IsValid = false;

				_w = -1;
				_h = -1;
			}
			else
			{
				// Bounds come from the water grid and are used for all three types.
				_w = WaterDistances.GetLength(0);
				_h = WaterDistances.GetLength(1);
			}
		}

		public double GetDistance(DistanceType type, int x1, int y1, int x2, int y2)
		{
			if (!IsValid)
				return 1;

			// This check runs before the bounds check, so a pair more than two tiles apart throws
			// even when the source lies off the grid.
			if (Math.Abs(x1 - x2) > 2 || Math.Abs(y1 - y2) > 2)
				throw new ArithmeticException("Only extends to distances two tiles away");

			if (x1 < 0 || y1 < 0 || x1 >= _w || y1 >= _h)
				return -1;

			PathfindingConnectionSerializable[] connections = null;
			switch (type)
			{
				case DistanceType.Waterlocked:
					connections = WaterDistances[x1, y1];
					break;
				case DistanceType.Landlocked:
					connections = LandDistances[x1, y1];
					break;
				case DistanceType.Flying:
					connections = FlyingDistances[x1, y1];
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, null);
			}

			// A destination outside the grid, or one with no stored path, finds no match and
			// yields -1.
			PathfindingConnectionSerializable c = connections?.FirstOrDefault(x => x.TargetSection.x == x2 && x.TargetSection.y == y2);

			if (c != null)
				return c.Distance;
			return -1;
		}
	}
}
