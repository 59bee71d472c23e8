// Replacement for the framework's StrategicPathfinder, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.AIWorld.Storage
{
	/// <summary>
	/// The travel graph between board sections, one per travel mode and altitude: for each
	/// section, the sections reachable from it and how far they are.
	/// </summary>
	public class StrategicPathfinder
	{
		public class Connection
		{
			public Vector2i From;
			public Vector2i To;
			public double Distance;
			public float Altitude;
		}

		private readonly Dictionary<TravelModes, List<Connection>> _connections = new Dictionary<TravelModes, List<Connection>>();

		public StrategicPathfinder(Func<Vector3d, bool> isEngageableFromWater, Func<Vector3d, bool> isEngageableFromLand)
		{
			IsEngageableFromWater = isEngageableFromWater;
			IsEngageableFromLand = isEngageableFromLand;
		}

		public Func<Vector3d, bool> IsEngageableFromWater { get; private set; }

		public Func<Vector3d, bool> IsEngageableFromLand { get; private set; }

		/// <summary>
		/// Adds the connections of every section (indexed by its east-west and north-south place)
		/// for a travel mode at an altitude. Connections without a distance (below zero) are left out.
		/// </summary>
		public void AddNodesForAltitude(PathfindingConnectionSerializable[,][] connections, TravelModes mode, float altitude)
		{
			List<Connection> list;
			if (!_connections.TryGetValue(mode, out list))
			{
				list = new List<Connection>();
				_connections[mode] = list;
			}
			if (connections == null)
			{
				return;
			}
			for (int x = 0; x < connections.GetLength(0); x++)
			{
				for (int y = 0; y < connections.GetLength(1); y++)
				{
					PathfindingConnectionSerializable[] fromHere = connections[x, y];
					if (fromHere == null)
					{
						continue;
					}
					foreach (PathfindingConnectionSerializable connection in fromHere)
					{
						if (connection == null || connection.Distance < 0)
						{
							continue;
						}
						list.Add(new Connection { From = new Vector2i(x, y), To = connection.TargetSection, Distance = connection.Distance, Altitude = altitude });
					}
				}
			}
		}
	}
}
