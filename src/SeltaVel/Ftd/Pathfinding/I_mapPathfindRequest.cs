/*
 * One pathfinding request: two endpoints given as integer and double vectors, a node manager, a
 * maximum altitude, three lock flags and a validity flag.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Pathfinding
{
	public interface I_mapPathfindRequest
	{
		Vector3i A { get; }
		Vector3i B { get; }
		MapNodeManager NodeManager { get; }
		Vector3d universalPositionA { get; }
		Vector3d universalPositionB { get; }
		float MaximumAltitude { get; }
		bool GroundLocked { get; }
		bool LandLocked { get; }
		bool WaterLocked { get; }
		bool IsValid { get; }
	}
}
