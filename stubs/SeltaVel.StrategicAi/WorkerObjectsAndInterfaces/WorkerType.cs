// Replacement for the framework's WorkerType, written from its callers.

namespace SeltaVel.StrategicAi.WorkerObjectsAndInterfaces
{
	public enum WorkerType
	{
		Hq,
		Fleet,
		None
	}
}
