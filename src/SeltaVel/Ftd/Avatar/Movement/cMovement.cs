using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	/// <summary>
	/// The local player's movement part: takes the input, owns the camera control, passes
	/// requests (chairs, forces, latching) to the server part, and on a networked client simulates
	/// the avatar itself.
	/// </summary>
	public class cMovement : bMovement, I_c_cMovement, I_world_cMovement, I_cBuild_cMovement, I_cControl_cMovement, I_cInput_cMovement, I_csSync_cMovement, I_scSync_cMovement, I_sMovement_cMovement, I_cCameraControl_cMovement
	{
		private cCameraControl _cameraControl;

		private readonly AvatarPartVisibility _partVisibility = new AvatarPartVisibility();

		private Vector3 _direction;

		private bool _jump;

		private bool _down;

		public override void AwakeFlowDown()
		{
			EnsureCameraControl();
		}

		/// <summary>
		/// The camera hangs from the head ("headcam"), at the head's own origin.
		/// </summary>
		private void EnsureCameraControl()
		{
			if (_cameraControl != null)
			{
				return;
			}
			_cameraControl = gameObject.AddComponent<cCameraControl>();
			_cameraControl.Set_I_cCameraControl_cMovement(this);
			_cameraControl.SetupRoot(ClientServerModule.Root);
			_cameraControl.SetupHead(ClientServerModule.Head, Vector3.zero);
			_cameraControl.SetAvatarPartVisibility(_partVisibility);
			ClientServerModule.Cam = _cameraControl.Cam;
		}

		public T GetCameraControlInterface<T>()
		{
			EnsureCameraControl();
			return (T)(object)_cameraControl;
		}

		public void NameInvisibleParts(List<string> invisible)
		{
			foreach (string name in invisible)
			{
				Transform part = Aux.SearchInHierarchy(transform, name);
				if (part != null)
				{
					_partVisibility.AddPart(part.gameObject);
				}
			}
			_partVisibility.SetState(_cameraControl.CameraState);
		}

		public void unnetworked_Set_I_cMovement_sMovement(I_cMovement_sMovement instance)
		{
			i_cMovement_sMovement = instance;
		}

		public void Set_I_cMovement_HUD(I_cMovement_HUD instance)
		{
			EnsureCameraControl();
			_cameraControl.Set_I_cMovement_HUD(instance);
		}

		public void Set_I_All_cBuild(I_All_cBuild instance)
		{
			EnsureCameraControl();
			_cameraControl.Set_I_All_cBuild(instance);
		}

		/// <summary>
		/// Inputs move the avatar only while the camera is on it (first person or following);
		/// in the free camera modes they move the camera instead.
		/// </summary>
		private bool InputMovesAvatar
		{
			get
			{
				enumCameraState state = _cameraControl.CameraState;
				return state == enumCameraState.firstPerson || state == enumCameraState.fixedOutside;
			}
		}

		public void SetDirectionVector(Vector3 v)
		{
			_direction = v;
		}

		/// <summary>
		/// The jump key's press (not a hold carried in) while the camera is on the avatar leaves its chair, as the
		/// chair's tip says ("Press SPACE to jump out of the chair").
		/// </summary>
		public void SetJump(bool b)
		{
			if (b && !_jump && InputMovesAvatar && IsInChair())
			{
				ExitChair(TheChair());
			}
			_jump = b;
		}

		public void SetDown(bool b)
		{
			_down = b;
		}

		public Vector3 GetDirection(bool movementOnly)
		{
			return movementOnly && !InputMovesAvatar ? Vector3.zero : _direction;
		}

		public bool GetJump(bool movementOnly)
		{
			return (!movementOnly || InputMovesAvatar) && _jump;
		}

		public bool GetDown(bool movementOnly)
		{
			return (!movementOnly || InputMovesAvatar) && _down;
		}

		/// <summary>
		/// The previous or next chair of the construct whose chair the avatar sits in.
		/// </summary>
		public void SetWarpChair(bool IsPreviousChairKeyPressed, bool IsNextChairKeyPressed)
		{
			if (IsPreviousChairKeyPressed == IsNextChairKeyPressed || !IsInChair())
			{
				return;
			}
			Chair current = TheChair();
			if (current == null || current.MainConstruct == null)
			{
				return;
			}
			List<Chair> chairs = current.MainConstruct.iBlockTypeStorage.ChairStore.Blocks;
			int index = chairs.IndexOf(current);
			if (chairs.Count < 2 || index < 0)
			{
				return;
			}
			int step = IsNextChairKeyPressed ? 1 : -1;
			EnterChair(chairs[(index + step + chairs.Count) % chairs.Count]);
		}

		public void JumpDoubleTapped()
		{
			if (i_cMovement_sMovement != null)
			{
				i_cMovement_sMovement.unnetworked_Server_JumpDoubleTapped();
			}
			else
			{
				motor.RemoveMovingPlatform();
				GetComponent<NetworkView>().RPC("Server_JumpDoubleTapped", RPCMode.Server, new object[0]);
			}
		}

		public void FootLatchButtonPressed()
		{
			bool latch = !motor.GetLatchToConstruct();
			if (i_cMovement_sMovement != null)
			{
				i_cMovement_sMovement.unnetworked_Server_ToggleFootLatch(latch);
			}
			else
			{
				motor.SetLatchToConstruct(latch);
				GetComponent<NetworkView>().RPC("Server_ToggleFootLatch", RPCMode.Server, new object[] { latch });
			}
		}

		public Chair TheChair()
		{
			return ClientServerModule.Chair;
		}

		public MainConstruct GetConstructForFrameOfReference()
		{
			return motor.GetConstructAssociatedWith();
		}

		public Vector3 GetMainTransformVelocityForSyncronisation()
		{
			return ClientServerModule.Velocity;
		}

		/// <summary>
		/// Networked clients run the avatar here from their own input; elsewhere the server part
		/// simulates it.
		/// </summary>
		public void SimulateMovement()
		{
			ClientServerModule.DirectionVector = GetDirection(true);
			ClientServerModule.Jump = GetJump(true);
			ClientServerModule.Down = GetDown(true);
			UpdateControlAnimation(true);
			ProcessChairAndForceHoldForClientsAndOthers();
			ClientServerModule.Client_InterpolateState(false);
		}
	}
}
