namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// How a profile module came to be: read from its file, made fresh, made fresh for a brand-new
	/// player, or made fresh because its file could not be read.
	/// </summary>
	public enum LoadStatus
	{
		Created,
		Loaded,
		Damaged,
		NewPlayer
	}
}
