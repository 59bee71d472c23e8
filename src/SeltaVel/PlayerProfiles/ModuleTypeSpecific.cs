namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Narrow save group of a profile module, used to save one kind of module on its own.
	/// FleetSpawn is another name for the game's own option modules (the enemy spawner's settings
	/// live in the gameplay options), and PlayerPreferencesDesignerFavourites another name for the
	/// favourited designs.
	/// </summary>
	public enum ModuleTypeSpecific
	{
		None,
		Ftd,
		FleetSpawn = Ftd,
		Stats,
		Player,
		UserInfo,
		PerInstance,
		BuildToolbar,
		FavouritedDesigns,
		PlayerPreferencesDesignerFavourites = FavouritedDesigns
	}
}
