namespace SeltaVel.Ai
{
	/// <summary>
	/// How an AI moves its vehicle: not at all, on its own (automatic combat), on patrol along the
	/// vehicle's own route (taken relative to the planet), or with its fleet (fleet move). Several
	/// names come from different eras of the game; each names one of these four modes.
	/// </summary>
	public enum MovementType
	{
		None = Off,
		Off = 1,
		Inactive = Off,
		Stop = Off,
		ceaseMovement = Off,
		Manual = Travel,
		PlayerOrder = 6,
		Auto = AI,
		Automatic = AI,
		Autonomous = AI,
		AI = 10,
		UnifiedAutomated = AI,
		Combat = AI,
		CruiseControl = Travel,
		Patrol = Travel,
		PatrolOff = Off,
		heavyPatrol = Travel,
		Travel = 17,
		move = PlayerOrder,
		Land = Off,
		Fleet = PlayerOrder,
		FleetMove = PlayerOrder,
		fleetMove = PlayerOrder,
		FleetLeader = PlayerOrder,
		PlanetCentre = Travel,
		ConstructPlanetCentre = PlayerOrder
	}
}
