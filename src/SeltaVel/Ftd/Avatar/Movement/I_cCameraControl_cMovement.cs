/*
 * A chair check plus direction, jump and down queries, each taking a movementOnly flag.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	public interface I_cCameraControl_cMovement
	{
		bool IsInChair();

		Vector3 GetDirection(bool movementOnly);

		bool GetJump(bool movementOnly);

		bool GetDown(bool movementOnly);
	}
}
