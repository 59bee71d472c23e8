// Replacement for the framework's Waypoint, written from its callers.
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;

namespace SeltaVel.StrategicAi.WorkerObjectsAndInterfaces
{
	/// <summary>
	/// One stop on a worker's route: where it is, the order's number, and the path length left to
	/// it when that is known.
	/// </summary>
	public class Waypoint
	{
		public ObjectId Id { get; set; }

		public Vector3d Position { get; set; }

		public double? Distance { get; set; }
	}
}
