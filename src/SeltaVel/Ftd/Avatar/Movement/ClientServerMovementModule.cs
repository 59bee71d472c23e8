using System;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Returns.UniversePositions;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	/// <summary>
	/// The avatar's movement state shared by its client, server and observer parts: its
	/// transforms and rigidbody, the movement commands, the chair or force it is in, and the
	/// positions the owning machine reports, smoothed through a NetworkInterp.
	/// </summary>
	[Serializable]
	public class ClientServerMovementModule
	{
		public Transform Head;

		public Transform Root;

		/// <summary>The camera's container; on server and observer copies a stand-in turned by the look commands.</summary>
		public Transform Cam;

		public Rigidbody Rigidbody;

		public VelocityMeasurement VelocityMeasurer;

		/// <summary>Movement command in the head's frame: x strafe, z forwards.</summary>
		public Vector3 DirectionVector;

		public bool Jump;

		public bool Down;

		public Chair Chair;

		public Force Force;

		public bool InChair;

		public bool InForce;

		/// <summary>Smooths the root positions the owning machine reports (vector 0 position, 1 velocity).</summary>
		public NetworkInterp NI = new NetworkInterp { v_extrapIndex = 0 };

		/// <summary>The construct the last reported position was relative to, if any.</summary>
		private MainConstruct _referenceFrame;

		private GameObject _fakeCamera;

		private GameObject _syncronisationMarker;

		public Vector3 Velocity => VelocityMeasurer != null ? VelocityMeasurer.Velocity : Vector3.zero;

		public Vector3 RigidbodyPosition
		{
			get { return Rigidbody != null ? Rigidbody.position : Root.position; }
			set
			{
				if (Rigidbody != null)
				{
					Rigidbody.position = value;
				}
				Root.position = value;
			}
		}

		public Quaternion RigidbodyRotation => Rigidbody != null ? Rigidbody.rotation : Root.rotation;

		/// <summary>Moves the avatar at once, dropping its speed.</summary>
		public void TeleportPosition(Vector3 position)
		{
			RigidbodyPosition = position;
			if (Rigidbody != null)
			{
				Rigidbody.velocity = Vector3.zero;
			}
			NI.Reset();
		}

		/// <summary>
		/// A copy that is not the local player's has no camera of its own; an empty object on the
		/// head stands in for it.
		/// </summary>
		public void Server_MakeFakeCamera()
		{
			if (_fakeCamera != null)
			{
				return;
			}
			_fakeCamera = new GameObject("FakeCamera");
			Cam = _fakeCamera.transform;
			Cam.parent = Head;
			Cam.localPosition = Vector3.zero;
			Cam.localRotation = Quaternion.identity;
		}

		/// <summary>An object marking where the owning machine last said the avatar is.</summary>
		public void SpawnAndEnableSyncronisationMarker()
		{
			if (_syncronisationMarker == null)
			{
				_syncronisationMarker = new GameObject("AvatarSyncronisationMarker");
			}
			_syncronisationMarker.SetActive(true);
		}

		public void Server_SetLookRotations(Quaternion headRotation, Quaternion cameraRotation)
		{
			Head.rotation = headRotation;
			if (Cam != null)
			{
				Cam.rotation = cameraRotation;
			}
		}

		public void Server_SetCameraPosition(Vector3 position)
		{
			if (Cam != null)
			{
				Cam.position = position;
			}
		}

		/// <summary>
		/// Takes a position reported at timeStamp; with a reference construct it is kept relative
		/// to that construct, so the construct's own movement since then is allowed for.
		/// </summary>
		public void Server_SetClientMachineRootPosition(Vector3 position, MainConstruct refFrame, double timeStamp)
		{
			if (refFrame != _referenceFrame)
			{
				NI.Reset();
				_referenceFrame = refFrame;
			}
			Vector3 stored = refFrame != null && !refFrame.Destroyed ? refFrame.SafeGlobalToLocal(position) : position;
			NI.NewState(new State(new[] { stored }, timeStamp));
			if (_syncronisationMarker != null)
			{
				_syncronisationMarker.transform.position = position;
			}
		}

		/// <summary>
		/// Moves the avatar to where the reported positions say it is now. The server leaves a
		/// seated avatar, or one carried by a force, where it put it.
		/// </summary>
		public void Client_InterpolateState(bool serverSide)
		{
			if (!NI.WorthRunning || (serverSide && (InChair || InForce)))
			{
				return;
			}
			bool relative = _referenceFrame != null && !_referenceFrame.Destroyed;
			Vector3 current = relative ? _referenceFrame.SafeGlobalToLocal(RigidbodyPosition) : RigidbodyPosition;
			State now = NI.CalculateStateNow(new State(new[] { current }, Network.time));
			if (now.v.Length > 0)
			{
				RigidbodyPosition = relative ? _referenceFrame.SafeLocalToGlobal(now.v[0]) : now.v[0];
			}
		}

		public void Destroyed()
		{
			if (_fakeCamera != null)
			{
				UnityEngine.Object.Destroy(_fakeCamera);
			}
			if (_syncronisationMarker != null)
			{
				UnityEngine.Object.Destroy(_syncronisationMarker);
			}
		}
	}
}
