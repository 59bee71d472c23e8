// Replacement for the framework's MoveOrder, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order for a worker to go to a position (within a random offset) or to follow another fleet.
	/// </summary>
	public class MoveOrder
	{
		public ObjectId Id { get; set; }

		public Worker Worker { get; set; }

		public MoveOrderType OrderType { get; set; }

		public Vector3d Position { get; set; }

		public double RandomOffset { get; set; }

		public float MaxSpeed { get; set; }

		public ObjectId TargetFleetId { get; set; }
	}
}
