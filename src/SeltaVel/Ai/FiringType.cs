namespace SeltaVel.Ai
{
	/// <summary>
	/// Whether an AI fires its weapons: not at all, on its own, or as weapon controllers decide.
	/// </summary>
	public enum FiringType
	{
		None,
		Off,
		ceasefire,
		On,
		Automatic,
		weaponsControl
	}
}
