/*
 * Shared base that gives a universe position as a double-precision Vector3d and a world position
 * as a Vector3.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public interface I_fleetPositionOrOrder
{
	Vector3d GetUniversalPosition();

	Vector3 GetPosition();
}
