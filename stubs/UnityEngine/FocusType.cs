// Stand-in for the engine's FocusType, written from its callers.
namespace UnityEngine
{
	public enum FocusType
	{
		Keyboard = 1,
		Passive = 2
	}
}
