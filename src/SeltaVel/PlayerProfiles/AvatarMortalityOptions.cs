namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Whether the player's avatar can die, can be hurt but not killed, or takes no damage at all.
	/// </summary>
	public enum AvatarMortalityOptions
	{
		Mortal,
		Immortal,
		NoDamage
	}
}
