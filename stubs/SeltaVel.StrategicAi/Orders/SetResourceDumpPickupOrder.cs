// Replacement for the framework's SetResourceDumpPickupOrder, written from its callers.
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to turn a worker's picking up of resource dumps on or off.
	/// </summary>
	public class SetResourceDumpPickupOrder
	{
		public Worker Worker { get; set; }

		public bool ShoulPickUpDumps { get; set; }
	}
}
