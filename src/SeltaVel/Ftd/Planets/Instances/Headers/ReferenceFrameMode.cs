namespace SeltaVel.Ftd.Planets.Instances.Headers
{
	/// <summary>
	/// Two reference frame modes; Roaming is 0, the default.
	/// </summary>
	public enum ReferenceFrameMode
	{
		Roaming,
		InstanceOrigin
	}
}
