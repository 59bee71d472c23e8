// Stand-in for the engine's VideoSource, written from its callers.
namespace UnityEngine.Video
{
	public enum VideoSource
	{
		VideoClip = 0,
		Url = 1
	}
}
