namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	/// <summary>
	/// Two saving options; None is 0, the default.
	/// </summary>
	public enum SavingOptions
	{
		None,
		NotInCombat
	}
}
