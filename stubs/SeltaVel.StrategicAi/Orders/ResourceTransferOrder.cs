// Replacement for the framework's ResourceTransferOrder, written from its callers.
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to move an amount of a resource from one worker to another.
	/// </summary>
	public struct ResourceTransferOrder
	{
		public Worker From;

		public Worker To;

		public ResourceManagement.ResourceType ResourceType;

		public double Amount;
	}
}
