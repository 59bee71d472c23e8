// Replacement for the framework's DescriptionStringOrder, written from its callers.
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order to change the description of what a worker is doing.
	/// </summary>
	public class DescriptionStringOrder
	{
		public Worker Worker { get; set; }

		public string NewDescription { get; set; }
	}
}
