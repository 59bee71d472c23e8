// Stand-in for the engine's CursorLockMode, written from its callers.
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}
}
