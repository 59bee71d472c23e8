namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// When connected or selected blocks are highlighted.
	/// </summary>
	public enum HighlightOption
	{
		None,
		BuildModeOnly,
		All
	}
}
