// Replacement for the framework's DestroyWorkerOrder, written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to remove a worker (its fleet and every force of it).
	/// </summary>
	public struct DestroyWorkerOrder
	{
		public ObjectId Worker;
	}
}
