/// <summary>
/// FleetMoveAndPatrol is 3, which equals FleetMove | Patrol numerically, although the enum has no
/// [Flags].
/// </summary>
public enum ForceWaypointSystem
{
	None,
	FleetMove,
	Patrol,
	FleetMoveAndPatrol
}
