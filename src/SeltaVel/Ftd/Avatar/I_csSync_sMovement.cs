/*
 * Pushes input into sMovement. It matches I_csSync_oMovement except that it also has
 * SetCamPosition.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_csSync_sMovement
	{
		void SetMoveCommand(Vector3 dir);

		void SetLookCommands(Quaternion headRotation, Quaternion cameraRotation);

		void SetCamPosition(Vector3 pos);

		void SetJump(bool b);

		void SetDown(bool b);

		void SetClientMachineRootPosition(Vector3 pos, MainConstruct refFrame, double timeStamp);
	}
}
