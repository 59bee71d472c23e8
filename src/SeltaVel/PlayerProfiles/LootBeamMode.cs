namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// When the beams that mark resource dumps are drawn.
	/// </summary>
	public enum LootBeamMode
	{
		Disabled,
		EnableIfIdleOrMultiplayer,
		AlwaysEnabled
	}
}
