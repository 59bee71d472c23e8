using SeltaVel.Core.Types;

/// <summary>
/// Decides when a craft following a path of waypoints has reached the next one. Distances are
/// measured across the map only (height is left out), so an aircraft passing over a waypoint
/// reaches it.
/// </summary>
public static class WaypointCompletion
{
	/// <summary>
	/// True within reachedDistance of the next waypoint. With countPassedAsReached it is also true
	/// once the position has gone past the next waypoint along the leg from the last completed
	/// one, so a craft that overshoots does not turn back for it.
	/// </summary>
	public static bool AssessWaypointReached(Vector3d position, Vector3d lastWaypoint, Vector3d nextWaypoint, float reachedDistance, bool countPassedAsReached)
	{
		Vector3d toNext = nextWaypoint - position;
		if (toNext.magnitudeNoY <= reachedDistance)
		{
			return true;
		}
		if (!countPassedAsReached)
		{
			return false;
		}
		Vector3d leg = nextWaypoint - lastWaypoint;
		leg.y = 0.0;
		toNext.y = 0.0;
		// Past the waypoint when it lies behind us along the leg's direction.
		return leg.sqrMagnitude > 0.0 && Vector3d.Dot(leg, toNext) < 0.0;
	}
}
