namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// A vehicle's own choice about autosaving. Values above zero are saved when autosaving is
	/// automatic; only an explicit opt-in (MyTeam is the same value) is saved when it is manual.
	/// Neutral, the value a new vehicle starts with, counts as the default.
	/// </summary>
	public enum AutosaveOptIn
	{
		Optout = -1,
		Default = 1,
		Neutral = 1,
		OptOptin = 2,
		MyTeam = 2
	}
}
