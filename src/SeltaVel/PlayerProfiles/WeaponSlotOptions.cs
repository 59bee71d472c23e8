namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Which weapons the weapon-slot keys fire: the older behaviour, a toggle per slot, always all
	/// slots, the player alone to start with, the AI, all of them, or the slots not used at all.
	/// </summary>
	public enum WeaponSlotOptions
	{
		Old,
		Toggle,
		Always,
		MeToStart,
		Ai,
		All,
		DontUse
	}
}
