/*
 * Pushes move, look, jump and down into oMovement, and the root position with a MainConstruct
 * reference frame and a double timestamp.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_csSync_oMovement
	{
		void SetMoveCommand(Vector3 dir);

		void SetLookCommands(Quaternion headRotation, Quaternion cameraRotation);

		void SetJump(bool b);

		void SetDown(bool b);

		void SetClientMachineRootPosition(Vector3 pos, MainConstruct refFrame, double timeStamp);
	}
}
