namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// How the mouse buttons place and remove blocks in build mode.
	/// </summary>
	public enum enumBuildMouseButtons
	{
		addremove,
		Left,
		LeftClick,
		Classic_KeyboardControls
	}
}
