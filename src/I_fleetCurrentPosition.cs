/*
 * Current-position contract for a fleet, extending I_fleetPositionOrOrder: it reads rotation,
 * sea-level and board-section location and distances to another Fleet, sets world position and
 * rotation, retreats to a Vector3d universe point, and takes synced state stamped with a double
 * timestamp.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

public interface I_fleetCurrentPosition : I_fleetPositionOrOrder
{
	Vector3 GetPositionAtSeaLevel();

	Quaternion GetRotation();

	BoardCoord GetBoardSectionCoords();

	MapBoardSection GetBoardSection();

	float DistanceToFleet(Fleet F);

	float DistanceToFleetNoYComponent(Fleet F);

	void RetreatToUniversalPosition(Vector3d universalPosition);

	void SetWorldPosition(Vector3 p);

	void SetWorldRotation(Quaternion r);

	IGlobalPosition GetGlobalPositionObject();

	void StateSynched(Vector3d universePosition, Quaternion rotation, double timestamp);
}
