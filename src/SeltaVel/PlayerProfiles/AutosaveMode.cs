namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Which vehicles are autosaved: none, only those opted in, or vehicles saved automatically or by hand.
	/// </summary>
	public enum AutosaveMode
	{
		Off,
		Disabled,
		OptInOnly,
		ConstructManual,
		ConstructAuto
	}
}
