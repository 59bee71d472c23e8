/*
 * Supplies position, rotation, velocity, head and camera rotations and a direction vector; five of
 * the six getters are named for synchronisation.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_scSync_sMovement
	{
		Vector3 GetMainTransformPositionForSyncronisation();

		Quaternion GetMainTransformRotationForSyncronisation();

		Vector3 GetMainTransformVelocityForSyncronisation();

		Quaternion GetHeadRotationForSyncronisation();

		Vector3 GetDirection();

		Quaternion GetCamRotationForSyncronisation();
	}
}
