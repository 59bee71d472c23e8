// Stand-in for the engine's UnityAction<T0>, written from its callers.
namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}
