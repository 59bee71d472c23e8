namespace SeltaVel.Ftd.Planets.Instances.Factions
{
	/// <summary>
	/// Two roles; Present is 0, the default.
	/// </summary>
	public enum FactionRoleInInstance
	{
		Present,
		Removed
	}
}
