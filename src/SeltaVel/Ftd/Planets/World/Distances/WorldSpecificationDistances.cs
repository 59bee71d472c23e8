/*
 * Holds a world's land, water and air connection grids, fills them through DistanceCalculator, and
 * wraps them in a DistanceFinder for lookups.
 */
using SeltaVel.StrategicAi.AIWorld;

using JetBrains.Annotations;

namespace SeltaVel.Ftd.Planets.World.Distances
{
	/// <summary>
	/// Holds the distance map sorts of information, which is used for terrritorial upgrade calculations later on
	/// </summary>
	public class WorldSpecificationDistances
	{
		public PathfindingConnectionSerializable[,][] LandLockedConnections { get; set; }
		public PathfindingConnectionSerializable[,][] WaterLockedConnections { get; set; }
		public PathfindingConnectionSerializable[,][] Air300Connections { get; set; }

		public void PostLoadInitiate()
		{
		}

		public void FirstCreationInitiate()
		{
		}

		public void Calculate()
		{
			// Works on WorldSpecification.i rather than on a passed world; the out parameters come
			// back in the order land, water, air.
			new DistanceCalculator(WorldSpecification.i).CalculateAllDistanceMaps(out PathfindingConnectionSerializable[,][] a, out PathfindingConnectionSerializable[,][] b, out PathfindingConnectionSerializable[,][] c);
			LandLockedConnections = a;
			WaterLockedConnections = b;
			Air300Connections = c;
		}

		/// <summary>
		/// Builds a new finder on every call; if any of the three grids is still null, the finder
		/// is invalid and reports 1.
		/// </summary>
		[NotNull]
		public IDistance GetDistanceCalculation() => new DistanceFinder(WaterLockedConnections, LandLockedConnections, Air300Connections);
	}
}
