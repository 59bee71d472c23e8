namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
	/// <summary>
	/// Two spawn instructions; Default is 0, the default value.
	/// </summary>
	public enum enumForceSpawnSpecialInstructions
	{
		Default,
		NoRawResource
	}
}
