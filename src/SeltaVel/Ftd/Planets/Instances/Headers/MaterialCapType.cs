namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	/// <summary>
	/// Two material cap types; Off is 0, the default.
	/// </summary>
	public enum MaterialCapType
	{
		Off,
		Replenish
	}
}
