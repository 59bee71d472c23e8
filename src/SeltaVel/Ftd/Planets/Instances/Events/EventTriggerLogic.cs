namespace SeltaVel.Ftd.Planets.Instances.Events
{
	/// <summary>
	/// Two ways to combine triggers; And is 0, the default.
	/// </summary>
	public enum EventTriggerLogic
	{
		And,
		Or
	}
}
