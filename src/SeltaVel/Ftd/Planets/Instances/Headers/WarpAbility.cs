namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	/// <summary>
	/// Two warp settings; On is 0, the default.
	/// </summary>
	public enum WarpAbility
	{
		On,
		Off
	}
}
