// Stand-in for the engine's LoadSceneMode, written from its callers.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}
}
