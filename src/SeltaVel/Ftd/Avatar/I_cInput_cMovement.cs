/*
 * Sets direction, jump, down and chair warp keys, and reports jump double taps and foot latch
 * presses.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cInput_cMovement
	{
		void SetDirectionVector(Vector3 v);

		void SetJump(bool b);

		void SetWarpChair(bool IsPreviousChairKeyPressed, bool IsNextChairKeyPressed);

		void SetDown(bool b);

		void JumpDoubleTapped();

		void FootLatchButtonPressed();
	}
}
