// Replacement for the framework's AiExecutionReturn, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// What one run of the strategic AI asks the game to do: the orders of each kind, and a
	/// debugging text.
	/// </summary>
	public class AiExecutionReturn
	{
		public string DebugString { get; set; }

		public List<CancelWaypointOrder> CancelWaypointOrders { get; set; } = new List<CancelWaypointOrder>();

		public List<MoveOrder> MoveOrders { get; set; } = new List<MoveOrder>();

		public OrderList<SetMaxSpeedOrder> MaxSpeedOrders { get; set; } = new OrderList<SetMaxSpeedOrder>();

		public OrderList<BuildOrder> BuildingOrders { get; set; } = new OrderList<BuildOrder>();

		public OrderList<ResourceTransferOrder> ResourceTransferOrders { get; set; } = new OrderList<ResourceTransferOrder>();

		public List<DescriptionStringOrder> WorkerDescriptions { get; set; } = new List<DescriptionStringOrder>();

		public List<SupplyTypeOrder> SupplyGroupOrders { get; set; } = new List<SupplyTypeOrder>();

		public OrderList<DestroyWorkerOrder> DestroyWorkerOrders { get; set; } = new OrderList<DestroyWorkerOrder>();
	}
}
