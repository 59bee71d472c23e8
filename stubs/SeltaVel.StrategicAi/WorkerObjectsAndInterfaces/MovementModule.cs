// Replacement for the framework's MovementModule, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.StrategicAi.WorkerObjectsAndInterfaces
{
	/// <summary>
	/// The route a worker is following, as the waypoints it has still to reach.
	/// </summary>
	public class MovementModule
	{
		public List<Waypoint> CurrentWaypoints { get; set; } = new List<Waypoint>();
	}
}
