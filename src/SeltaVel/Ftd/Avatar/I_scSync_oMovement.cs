/*
 * Receives a move direction, and head and camera rotations, as commands.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_scSync_oMovement
	{
		void SetMoveCommand(Vector3 dir);

		void SetLookCommands(Quaternion headRotation, Quaternion cameraRotation);
	}
}
