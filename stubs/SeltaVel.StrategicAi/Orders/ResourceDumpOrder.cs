// Replacement for the framework's ResourceDumpOrder, written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// An order for a worker to leave some of its material and energy in a dump at a position.
	/// </summary>
	public class ResourceDumpOrder
	{
		public Worker Source { get; set; }

		public Vector3d Position { get; set; }

		public double Material { get; set; }

		public double Energy { get; set; }
	}
}
