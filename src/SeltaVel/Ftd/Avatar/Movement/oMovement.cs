using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	/// <summary>
	/// Movement of another machine's avatar seen here: it follows the commands and positions the
	/// sync views pass on and animates the avatar from them.
	/// </summary>
	public class oMovement : bMovement, I_o_oMovement, I_scSync_oMovement, I_csSync_oMovement, I_cControl_cMovement
	{
		/// <summary>
		/// Like the server part, the observed avatar has no real camera, only a stand-in that the
		/// look commands turn.
		/// </summary>
		public override void AwakeFlowDown()
		{
			ClientServerModule.Server_MakeFakeCamera();
		}

		public void SetMoveCommand(Vector3 dir)
		{
			ClientServerModule.DirectionVector = dir;
		}

		public void SetLookCommands(Quaternion headRotation, Quaternion cameraRotation)
		{
			ClientServerModule.Server_SetLookRotations(headRotation, cameraRotation);
		}

		public void SetJump(bool b)
		{
			ClientServerModule.Jump = b;
		}

		public void SetDown(bool b)
		{
			ClientServerModule.Down = b;
		}

		public void SetClientMachineRootPosition(Vector3 pos, MainConstruct refFrame, double timeStamp)
		{
			ClientServerModule.Server_SetClientMachineRootPosition(pos, refFrame, timeStamp);
		}

		public void SimulateMovement()
		{
			UpdateControlAnimation(true);
			ProcessChairAndForceHoldForClientsAndOthers();
			ClientServerModule.Client_InterpolateState(false);
		}
	}
}
