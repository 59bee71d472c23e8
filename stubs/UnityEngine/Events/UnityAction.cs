// Stand-in for the engine's UnityAction, written from its callers.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
