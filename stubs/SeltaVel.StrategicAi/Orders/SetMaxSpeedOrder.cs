// Replacement for the framework's SetMaxSpeedOrder, written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to limit the speed of a worker along its whole route.
	/// </summary>
	public struct SetMaxSpeedOrder
	{
		public ObjectId Worker;

		public float MaxSpeed;
	}
}
