// Replacement for the framework's ExecutionManager, written from its callers.

namespace SeltaVel.StrategicAi
{
	public class ExecutionManager
	{
	}
}
