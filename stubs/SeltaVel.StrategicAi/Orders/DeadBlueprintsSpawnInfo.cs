// Replacement for the framework's DeadBlueprintsSpawnInfo, written from its callers.
using SeltaVel.Core.Types;

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// Where a dead blueprint is to be placed, and how far it may be moved to find room.
	/// </summary>
	public struct DeadBlueprintsSpawnInfo
	{
		public Vector3d Position;

		public float MaxPositionAdjustment;
	}
}
