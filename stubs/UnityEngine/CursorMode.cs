// Stand-in for the engine's CursorMode, written from its callers.
namespace UnityEngine
{
	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}
}
