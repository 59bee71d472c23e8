namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Narrow save group of a profile module, used to save one kind of module on its own.
	/// </summary>
	public enum ModuleTypeSpecific
	{
		None,
		Ftd,
		Stats,
		Player,
		UserInfo,
		PerInstance,
		FleetSpawn,
		BuildToolbar,
		FavouritedDesigns,
		PlayerPreferencesDesignerFavourites
	}
}
