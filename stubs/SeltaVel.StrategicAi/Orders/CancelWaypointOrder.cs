// Replacement for the framework's CancelWaypointOrder, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to drop a waypoint (and those after it) from a worker's route.
	/// </summary>
	public class CancelWaypointOrder
	{
		public Worker Worker { get; set; }

		public ObjectId WaypointId { get; set; }
	}
}
