namespace SeltaVel.Ftd.Planets.Instances.Factions
{
	/// <summary>
	/// Two controller kinds; None is 0, the default.
	/// </summary>
	public enum FactionController
	{
		None,
		AI_General
	}
}
