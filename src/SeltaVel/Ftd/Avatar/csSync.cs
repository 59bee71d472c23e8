using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	/// <summary>
	/// Carries the local player's input from the client parts to the server parts (and to the
	/// observers' copies): movement, look, jump and descend, the root position and key presses.
	/// Where both sides live in one process the values are handed across directly.
	/// </summary>
	class csSync : MonoBehaviour, I_c_csSync, I_s_csSync, I_o_csSync
	{
		private I_csSync_cMovement i_csSync_cMovement;

		private I_csSync_cControl i_csSync_cControl;

		private I_csSync_sMovement i_csSync_sMovement;

		private I_csSync_sControl i_csSync_sControl;

		private I_csSync_oMovement i_csSync_oMovement;

		private NetworkView NV;

		public void Set_I_csSync_cMovement(I_csSync_cMovement instance)
		{
			i_csSync_cMovement = instance;
		}

		public void Set_I_csSync_cControl(I_csSync_cControl instance)
		{
			i_csSync_cControl = instance;
		}

		public void Set_I_csSync_sMovement(I_csSync_sMovement instance)
		{
			i_csSync_sMovement = instance;
		}

		public void Set_I_csSync_sControl(I_csSync_sControl instance)
		{
			i_csSync_sControl = instance;
		}

		public void Set_I_csSync_oMovement(I_csSync_oMovement instance)
		{
			i_csSync_oMovement = instance;
		}

		public NetworkViewID ViewId
		{
			// Before a view is set up there is none, so this returns a default id.
			get { return NV == null ? new NetworkViewID() : NV.viewID; }
		}

		public void SetNetworkViewID(NetworkViewID NVID)
		{
			NV = gameObject.AddComponent<NetworkView>();
			NV.viewID = NVID;
			NV.observed = this;
			NV.stateSynchronization = NetworkStateSynchronization.Unreliable;
		}

		/// <summary>
		/// The client owns this view, so it allocates the id and hands it to the server.
		/// </summary>
		public NetworkViewID SetupAndReturnNetworkViewID()
		{
			NetworkViewID id = Network.AllocateViewID();
			SetNetworkViewID(id);
			return id;
		}

		/// <summary>
		/// Runs each fixed step on the local player; with the server parts in this process the
		/// input goes straight to them.
		/// </summary>
		public void unnetworked_OnSerializeNetworkView()
		{
			if (i_csSync_cMovement != null && i_csSync_sMovement != null)
			{
				i_csSync_sMovement.SetMoveCommand(i_csSync_cMovement.GetDirection(true));
				i_csSync_sMovement.SetLookCommands(i_csSync_cMovement.GetHeadRotation(), i_csSync_cMovement.GetCamRotation());
				i_csSync_sMovement.SetCamPosition(i_csSync_cMovement.GetCamPosition());
				i_csSync_sMovement.SetJump(i_csSync_cMovement.GetJump(true));
				i_csSync_sMovement.SetDown(i_csSync_cMovement.GetDown(true));
			}
			if (i_csSync_cControl != null && i_csSync_sControl != null)
			{
				i_csSync_sControl.SetKeyPresses(i_csSync_cControl.GetKeyPresses());
			}
		}

		/// <summary>
		/// The client writes its movement state; the server and the observers read it, in the same
		/// order. Key presses go to the server by the control parts' own calls.
		/// </summary>
		public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
		{
			Vector3 direction = Vector3.zero;
			Quaternion head = Quaternion.identity;
			Quaternion cam = Quaternion.identity;
			Vector3 camPosition = Vector3.zero;
			Vector3 rootPosition = Vector3.zero;
			NetworkViewID frame = new NetworkViewID();
			bool jump = false;
			bool down = false;
			if (stream.isWriting)
			{
				if (i_csSync_cMovement == null)
				{
					return;
				}
				direction = i_csSync_cMovement.GetDirection(true);
				head = i_csSync_cMovement.GetHeadRotation();
				cam = i_csSync_cMovement.GetCamRotation();
				camPosition = i_csSync_cMovement.GetCamPosition();
				rootPosition = i_csSync_cMovement.GetRootPosition();
				MainConstruct construct = i_csSync_cMovement.GetConstructForFrameOfReference();
				if (construct != null)
				{
					frame = construct.NetworkViewId;
				}
				jump = i_csSync_cMovement.GetJump(true);
				down = i_csSync_cMovement.GetDown(true);
			}
			stream.Serialize(ref direction);
			stream.Serialize(ref head);
			stream.Serialize(ref cam);
			stream.Serialize(ref camPosition);
			stream.Serialize(ref rootPosition);
			stream.Serialize(ref frame);
			stream.Serialize(ref jump);
			stream.Serialize(ref down);
			if (stream.isReading)
			{
				MainConstruct refFrame = NetworkViewConverter.NVID2MAINC(frame);
				if (i_csSync_sMovement != null)
				{
					i_csSync_sMovement.SetMoveCommand(direction);
					i_csSync_sMovement.SetLookCommands(head, cam);
					i_csSync_sMovement.SetCamPosition(camPosition);
					i_csSync_sMovement.SetJump(jump);
					i_csSync_sMovement.SetDown(down);
					i_csSync_sMovement.SetClientMachineRootPosition(rootPosition, refFrame, info.timestamp);
				}
				if (i_csSync_oMovement != null)
				{
					i_csSync_oMovement.SetMoveCommand(direction);
					i_csSync_oMovement.SetLookCommands(head, cam);
					i_csSync_oMovement.SetJump(jump);
					i_csSync_oMovement.SetDown(down);
					i_csSync_oMovement.SetClientMachineRootPosition(rootPosition, refFrame, info.timestamp);
				}
			}
		}
	}
}
