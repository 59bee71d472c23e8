// Replacement for the framework's FlushingRun, written from its callers.
namespace SeltaVel.Modding.Editors.WindowContent
{
	/// <summary>
	/// Which pass a container is flushed in after loading: containers of a later pass may rely on
	/// those of the earlier ones.
	/// </summary>
	public enum FlushingRun
	{
		Primary,
		Secondary,
		Tertiary
	}
}
