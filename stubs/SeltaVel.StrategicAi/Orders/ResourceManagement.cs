// Replacement for the framework's ResourceManagement, written from its callers.

namespace SeltaVel.StrategicAi.Orders
{
	/// <summary>
	/// The resources the strategic AI moves between workers.
	/// </summary>
	public static class ResourceManagement
	{
		public enum ResourceType
		{
			Material
		}
	}
}
