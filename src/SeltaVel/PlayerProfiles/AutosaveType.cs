namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// How old autosaves are thinned out: simply by count, or keeping a daily history as well.
	/// </summary>
	public enum AutosaveType
	{
		Simple,
		History
	}
}
