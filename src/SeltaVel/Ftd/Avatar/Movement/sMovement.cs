/*
 * Server-side avatar movement. Most interface methods pass values to ClientServerModule: jump and
 * down flags, the direction vector, look rotations, and camera and root positions. Others read
 * back rigidbody position, velocity, rotation and head and camera rotations for synchronisation.
 * AwakeFlowDown makes a fake camera and spawns the synchronisation marker on the server only.
 * SimulateMovement runs control animation, then chair and force-hold processing, then client-state
 * interpolation. Jump double-taps and foot latching go to the motor.
 */
using SeltaVel.Core;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	public class sMovement : bMovement, I_s_sMovement, I_scSync_sMovement, I_csSync_sMovement, I_cMovement_sMovement
	{
		public Vector3 lastVehiclePosition;

		public Transform lastVehiclePositionVehicle;

		public Transform closestVehicle;

		public Vector3 desiredLocationLocal;

		private bool controllerIsLocal = false;

		public SpringJoint footJoint;

		public Transform footAttachedTo;

		public Transform vehicleFootIsAttachedTo;

		public Vector3i footAttachmentArrayPosition;

		public Vector3 lastInputMoveDirection;

		public void unnetworked_Server_JumpDoubleTapped()
		{
			// On a double tap, the motor detaches the avatar from any moving platform.
			motor.RemoveMovingPlatform();
		}

		public void Set_I_sMovement_cMovement(I_sMovement_cMovement instance)
		{
			i_sMovement_cMovement = instance;
		}

		public override void AwakeFlowDown()
		{
			ClientServerModule.Server_MakeFakeCamera();
			if (Net.IsServer)
			{
				ClientServerModule.SpawnAndEnableSyncronisationMarker();
			}
		}

		public void SetJump(bool b)
		{
			ClientServerModule.Jump = b;
		}

		public void SetDown(bool b)
		{
			ClientServerModule.Down = b;
		}

		public Vector3 GetDirection()
		{
			return ClientServerModule.DirectionVector;
		}

		public Quaternion GetCamRotationForSyncronisation()
		{
			return ClientServerModule.Cam.rotation;
		}

		public void SetControlIsLocal(bool b)
		{
			controllerIsLocal = b;
		}

		public Vector3 GetMainTransformPositionForSyncronisation()
		{
			return ClientServerModule.RigidbodyPosition;
		}

		public Vector3 GetMainTransformVelocityForSyncronisation()
		{
			return ClientServerModule.Velocity;
		}

		public Quaternion GetMainTransformRotationForSyncronisation()
		{
			return ClientServerModule.RigidbodyRotation;
		}

		public Quaternion GetHeadRotationForSyncronisation()
		{
			return ClientServerModule.Head.rotation;
		}

		public void SetMoveCommand(Vector3 dir)
		{
			ClientServerModule.DirectionVector = dir;
		}

		public void SetLookCommands(Quaternion headRotation, Quaternion cameraRotation)
		{
			ClientServerModule.Server_SetLookRotations(headRotation, cameraRotation);
		}

		public void SetCamPosition(Vector3 pos)
		{
			ClientServerModule.Server_SetCameraPosition(pos);
		}

		public void SetClientMachineRootPosition(Vector3 pos, MainConstruct refFrame, double timeStamp)
		{
			// The reference construct and timestamp are passed through unchanged with the
			// position.
			ClientServerModule.Server_SetClientMachineRootPosition(pos, refFrame, timeStamp);
		}

		/// <summary>
		/// The order is fixed: animation, then chair and force hold, then interpolation.
		/// </summary>
		public void SimulateMovement()
		{
			UpdateControlAnimation(true);
			ProcessChairAndForceHold();
			ClientServerModule.Client_InterpolateState(true);
		}

		/// <summary>
		/// The RPC and the unnetworked variant below make the same motor call.
		/// </summary>
		[RPC]
		public void Server_ToggleFootLatch(bool b)
		{
			motor.SetLatchToConstruct(b);
		}

		public void unnetworked_Server_ToggleFootLatch(bool b)
		{
			motor.SetLatchToConstruct(b);
		}
	}
}
