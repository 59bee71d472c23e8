// Replacement for the framework's SupplyTypeOrder, written from its callers.
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to set the supply role of every force of a worker.
	/// </summary>
	public class SupplyTypeOrder
	{
		public Worker Worker { get; set; }

		public SupplyType SupplyType { get; set; }
	}
}
