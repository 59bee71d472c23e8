namespace SeltaVel.Ai
{
	/// <summary>
	/// How an AI moves its vehicle: not at all, under the player, on its own, on patrol, with its
	/// fleet, or towards a point given relative to the planet or a construct. Several names come from
	/// different eras of the game; each has its own value.
	/// </summary>
	public enum MovementType
	{
		None,
		Off,
		Inactive,
		Stop,
		ceaseMovement,
		Manual,
		PlayerOrder,
		Auto,
		Automatic,
		Autonomous,
		AI,
		UnifiedAutomated,
		Combat,
		CruiseControl,
		Patrol,
		PatrolOff,
		heavyPatrol,
		Travel,
		move,
		Land,
		Fleet,
		FleetMove,
		fleetMove,
		FleetLeader,
		PlanetCentre,
		ConstructPlanetCentre
	}
}
