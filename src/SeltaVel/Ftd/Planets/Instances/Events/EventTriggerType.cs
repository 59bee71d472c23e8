namespace SeltaVel.Ftd.Planets.Instances.Events
{
	/// <summary>
	/// Five trigger types valued 0 to 4; None is the default.
	/// </summary>
	public enum EventTriggerType
	{
		None,
		ObjectiveCompeted,
		WarBetweenFactions,
		FactionRelationshipBelow,
		TimeElapsed
	}
}
