// Replacement for the framework's MoveOrderType, written from its callers.

namespace SeltaVel.StrategicAi.Orders
{
	public enum MoveOrderType
	{
		Position,
		Follow
	}
}
