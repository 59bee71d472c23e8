/*
 * What sync reads from movement: direction, jump and down, each taking a movementOnly flag, head
 * and camera rotations, camera and root positions, a reference construct and a velocity.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_csSync_cMovement
	{
		Vector3 GetDirection(bool movementOnly);

		Quaternion GetHeadRotation();

		Quaternion GetCamRotation();

		Vector3 GetCamPosition();

		Vector3 GetRootPosition();

		bool GetJump(bool movementOnly);

		bool GetDown(bool movementOnly);

		MainConstruct GetConstructForFrameOfReference();

		Vector3 GetMainTransformVelocityForSyncronisation();
	}
}
