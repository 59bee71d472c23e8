/*
 * Moves the avatar between free movement, chairs, forces and constructs, and teleports it, keeping
 * server and clients in step. Public Enter/Exit calls reach the server logic directly through
 * i_cMovement_sMovement when it is set, or else by RPC to the server. The unnetworked_Server_
 * methods leave any current holder, apply the change through the shared ALL_ helpers, then reach
 * the client logic directly through i_sMovement_cMovement or by RPC to the other peers. All avatar
 * state lives in ClientServerModule, which both sides read and write.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core;
using SeltaVel.Ftd.Avatar.Energy;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using UnityEngine;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Avatar.Movement
{
	[Serializable]
	public class bbMovement : MonoBehaviour, I_force_sMovement, I_sEnergy_sMovement
	{
		/// <summary>
		/// Detaches the motor from any moving platform it is riding.
		/// </summary>
		[RPC]
		public void Server_JumpDoubleTapped()
		{
			this.motor.RemoveMovingPlatform();
		}

		public void FixedUpdate()
		{
			this.ClientServerModule.VelocityMeasurer.Measure();
		}

		/// <summary>
		/// Authoritative per-tick check: a seated avatar is held while its chair is alive, and a
		/// force-held avatar while its force is out of play. If the chair is gone or dead, or the
		/// force is gone or back in play, the avatar is made to leave through the normal server
		/// path, which also notifies clients.
		/// </summary>
		public void ProcessChairAndForceHold()
		{
			if (this.ClientServerModule.InChair)
			{
				if (this.ClientServerModule.Chair != null && this.ClientServerModule.Chair.IsAlive)
				{
					this.HoldInChair();
				}
				else
				{
					this.unnetworked_Server_RequestToLeaveChair();
				}
			}
			if (this.ClientServerModule.InForce)
			{
				if (this.ClientServerModule.Force != null && this.ClientServerModule.Force.State == enumForceState.OutOfPlay)
				{
					this.HoldInForce();
				}
				else
				{
					this.unnetworked_Server_RequestToLeaveForce();
				}
			}
		}

		/// <summary>
		/// No validation here: the avatar is held whenever a chair or force reference is set, and
		/// it is only freed once a leave message clears that reference.
		/// </summary>
		public void ProcessChairAndForceHoldForClientsAndOthers()
		{
			if (this.ClientServerModule.Chair != null)
			{
				this.HoldInChair();
			}
			if (this.ClientServerModule.Force != null)
			{
				this.HoldInForce();
			}
		}

		public void HoldInChair()
		{
		}

		/// <summary>
		/// Called every tick while in a force, so the rigidbody keeps snapping to the force's hold
		/// location and the root's local rotation stays at identity.
		/// </summary>
		public void HoldInForce()
		{
			this.ClientServerModule.RigidbodyPosition = this.ClientServerModule.Force.GetAvatarHoldLocation();
			this.ClientServerModule.Root.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// The force must drop the avatar from its travellers before the shared helper nulls
		/// ClientServerModule.Force. The helper still runs after the error is logged, so state is
		/// reset even when no force was set. Clients hear of it directly if a local interface
		/// exists, otherwise by RPC only when this is the server.
		/// </summary>
		public void unnetworked_Server_RequestToLeaveForce()
		{
			if (this.ClientServerModule.Force != null)
			{
				this.ClientServerModule.Force.RemoveAvatarTravellingWithUsOutOfPlay(this);
			}
			else
			{
				AdvLogger.LogError("Request to leave force made- but we are not in a force", LogOptions._AlertDevInGame);
			}
			this.ALL_ActuallyLeaveTheFuckingForce();
			if (this.i_sMovement_cMovement != null)
			{
				this.i_sMovement_cMovement.unnetworked_Client_LeaveForce();
			}
			else if (Net.IsServer)
			{
				base.GetComponent<NetworkView>().RPC("Client_LeaveForce", RPCMode.Others, new object[0]);
			}
		}

		[RPC]
		public void Client_LeaveForce()
		{
			this.unnetworked_Client_LeaveForce();
		}

		public void unnetworked_Client_LeaveForce()
		{
			this.ALL_ActuallyLeaveTheFuckingForce();
		}

		/// <summary>
		/// Shared by server and client: sets the constraints to FreezeRotation, keeps only the
		/// head's yaw, clears the force state and unparents the root.
		/// </summary>
		private void ALL_ActuallyLeaveTheFuckingForce()
		{
			this.ClientServerModule.Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
			this.ClientServerModule.Head.eulerAngles = new Vector3(0f, this.ClientServerModule.Head.eulerAngles.y, 0f);
			this.ClientServerModule.Force = null;
			this.ClientServerModule.InForce = false;
			this.ClientServerModule.Root.parent = null;
		}

		/// <summary>
		/// Any chair and any force are left first, so the avatar is registered with only one
		/// holder. The helper sets Force before AddAvatarTravellingWithUsOutOfPlay reads it back.
		/// </summary>
		public void unnetworked_Server_RequestToEnterForce(Force f)
		{
			if (this.ClientServerModule.Chair != null)
			{
				this.unnetworked_Server_RequestToLeaveChair();
			}
			if (this.ClientServerModule.Force != null)
			{
				this.unnetworked_Server_RequestToLeaveForce();
			}
			this.ALL_ActuallyEnterTheFuckingForce(f);
			this.ClientServerModule.Force.AddAvatarTravellingWithUsOutOfPlay(this);
			if (this.i_sMovement_cMovement != null)
			{
				this.i_sMovement_cMovement.unnetworked_Client_EnterForce(f);
			}
			else if (Net.IsServer)
			{
				// The force is sent as its integer id, and the receiver looks it up again through
				// ForceManager.
				base.GetComponent<NetworkView>().RPC("Client_EnterForce", RPCMode.Others, new object[]
				{
					f.Id.Id
				});
			}
		}

		[RPC]
		public void Client_EnterForce(int forceId)
		{
			this.unnetworked_Client_EnterForce(ForceManager.Instance.GetForceByID(new ObjectId(forceId)));
		}

		public void unnetworked_Client_EnterForce(Force f)
		{
			this.ALL_ActuallyEnterTheFuckingForce(f);
		}

		/// <summary>
		/// Puts the root at the force's hold location, resets the head's local rotation and makes
		/// the rigidbody non-kinematic before recording the force.
		/// </summary>
		private void ALL_ActuallyEnterTheFuckingForce(Force f)
		{
			this.ClientServerModule.Root.transform.position = f.GetAvatarHoldLocation();
			this.ClientServerModule.Head.localRotation = Quaternion.identity;
			this.ClientServerModule.Rigidbody.isKinematic = false;
			this.ClientServerModule.Force = f;
			this.ClientServerModule.InForce = true;
		}

		[RPC]
		public void Server_RequestToEnterForce(int forceId)
		{
			// An id that matches no force is logged and ignored.
			Force forceByID = ForceManager.Instance.GetForceByID(new ObjectId(forceId));
			if (forceByID != null)
			{
				this.unnetworked_Server_RequestToEnterForce(forceByID);
			}
			else
			{
				AdvLogger.LogError("Request to enter force arrived by RPC but no valid force found.", LogOptions._AlertDevInGame);
			}
		}

		[RPC]
		public void Server_RequestToLeaveForce()
		{
			this.unnetworked_Server_RequestToLeaveForce();
		}

		/// <summary>
		/// Unlike the force paths, the direct client call and the RPC to others are separate
		/// checks, so on the server both can run.
		/// </summary>
		public void unnetworked_Server_RequestToLeaveChair()
		{
			this.ALL_ActuallyLeaveTheFuckingChairCarryInTheForceWrapper();
			if (this.i_sMovement_cMovement != null)
			{
				this.i_sMovement_cMovement.unnetworked_Client_LeaveChair();
			}
			if (Net.IsServer)
			{
				base.GetComponent<NetworkView>().RPC("Client_LeaveChair", RPCMode.Others, new object[0]);
			}
		}

		[RPC]
		public void Server_RequestToEnterChair(NetworkViewID NVID, Vector3 LP)
		{
			// The chair is looked up from its construct's network view id plus its local position.
			// If no chair is found, the request is dropped without a log.
			Chair chair = NetworkViewConverter.NVIDandLP2B<Chair>(NVID, LP);
			if (chair)
			{
				this.unnetworked_Server_RequestToEnterChair(chair);
			}
		}

		public void unnetworked_Client_EnterChair(Chair c)
		{
			this.ALL_ActuallyEnterTheFuckingChair(c);
		}

		[RPC]
		public void Server_RequestToLeaveChair()
		{
			this.unnetworked_Server_RequestToLeaveChair();
		}

		[RPC]
		public void Client_LeaveChair()
		{
			this.unnetworked_Client_LeaveChair();
		}

		public void unnetworked_Client_LeaveChair()
		{
			this.ALL_ActuallyLeaveTheFuckingChairCarryInTheForceWrapper();
		}

		/// <summary>
		/// The chair's main construct is captured before the leave helper clears Chair, so the
		/// motor can then latch the avatar onto the construct it was seated on.
		/// </summary>
		protected void ALL_ActuallyLeaveTheFuckingChairCarryInTheForceWrapper()
		{
			MainConstruct preferNotToLeaveForce = null;
			if (this.ClientServerModule.Chair != null)
			{
				preferNotToLeaveForce = (MainConstruct)this.ClientServerModule.Chair.MainConstruct;
			}
			this.ALL_ActuallyLeaveTheFuckingChair();
			if (preferNotToLeaveForce != null)
			{
				this.motor.LatchToThisConstruct(preferNotToLeaveForce);
			}
		}

		/// <summary>
		/// The rigidbody is restored first because entering a chair strips it. The exit point is
		/// used only while the chair still exists; otherwise the avatar stays where it was when
		/// unparented.
		/// </summary>
		protected void ALL_ActuallyLeaveTheFuckingChair()
		{
			this.AddRigidbody();
			this.ClientServerModule.Head.eulerAngles = new Vector3(0f, this.ClientServerModule.Head.eulerAngles.y, 0f);
			if (this.ClientServerModule.Chair != null && this.ClientServerModule.Chair.IsNotDeleted)
			{
				this.ClientServerModule.TeleportPosition(this.ClientServerModule.Chair.GlobalPositionOfExitPoint());
			}
			this.ClientServerModule.Chair = null;
			this.ClientServerModule.Root.parent = null;
			this.ClientServerModule.InChair = false;
		}

		[RPC]
		public void Client_EnterChair(NetworkViewID cNVID, Vector3 LP)
		{
			Chair chair = NetworkViewConverter.NVIDandLP2B<Chair>(cNVID, LP);
			if (chair)
			{
				this.unnetworked_Client_EnterChair(chair);
			}
			else
			{
				AdvLogger.LogError("Couldn't find chair to enter on client- construct NV must not be set up. This is a serious issue.", LogOptions._AlertDevInGame | LogOptions.Popup);
			}
		}

		/// <summary>
		/// The rigidbody is stripped, with its settings kept for AddRigidbody. Then the root is
		/// parented to the chair transform at the chair's Offset with identity local rotation, and
		/// the head is straightened.
		/// </summary>
		public void ALL_ActuallyEnterTheFuckingChair(Chair c)
		{
			this.StripRigidbody();
			this.ClientServerModule.Root.parent = c.ChairTransform;
			this.ClientServerModule.Root.localRotation = Quaternion.identity;
			this.ClientServerModule.Root.localPosition = c.Offset;
			this.ClientServerModule.Head.localRotation = Quaternion.identity;
			this.ClientServerModule.Chair = c;
			this.ClientServerModule.InChair = true;
		}

		/// <summary>
		/// Only a current force is left first. A current chair is not left, and the new chair
		/// overwrites the Chair reference and the root's parent.
		/// </summary>
		public void unnetworked_Server_RequestToEnterChair(Chair c)
		{
			if (this.ClientServerModule.Force != null)
			{
				this.unnetworked_Server_RequestToLeaveForce();
			}
			this.ALL_ActuallyEnterTheFuckingChair(c);
			if (this.i_sMovement_cMovement != null)
			{
				this.i_sMovement_cMovement.unnetworked_Client_EnterChair(c);
			}
			if (Net.IsServer)
			{
				// Receivers find the chair from the construct or subconstruct view id and the
				// chair's local position, the same pair Client_EnterChair decodes.
				base.GetComponent<NetworkView>().RPC("Client_EnterChair", RPCMode.Others, new object[]
				{
					c.GetConstructableOrSubConstructable().NetworkView.viewID,
					c.LocalPosition
				});
			}
		}

		[RPC]
		public void Client_EnterConstructable(NetworkViewID viewId)
		{
			this.unnetworked_Client_EnterConstructable(NetworkViewConverter.NVID2MAINC(viewId));
		}

		/// <summary>
		/// Resets the chair and force fields directly, moves the root to C's warp position and
		/// latches the motor to C. A null or destroyed construct is only logged.
		/// </summary>
		public void unnetworked_Client_EnterConstructable(MainConstruct C)
		{
			if (C != null && !C.Destroyed)
			{
				this.ClientServerModule.Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				this.ClientServerModule.Root.parent = null;
				this.ClientServerModule.Root.position = C.GetWarpPosition();
				this.ClientServerModule.InChair = false;
				this.ClientServerModule.InForce = false;
				this.ClientServerModule.Chair = null;
				this.ClientServerModule.Force = null;
				this.motor.LatchToThisConstruct(C);
			}
			else
			{
				AdvLogger.LogError("The constructable we tried to enter was null or destroyed", LogOptions._AlertDevInGame);
			}
		}

		/// <summary>
		/// The root is moved to the warp position on this side too. The client path then repeats
		/// the move and latches the motor.
		/// </summary>
		public void unnetworked_Server_RequestToEnterConstructable(MainConstruct C)
		{
			if (this.ClientServerModule.Force != null)
			{
				this.unnetworked_Server_RequestToLeaveForce();
			}
			if (this.ClientServerModule.Chair != null)
			{
				this.unnetworked_Server_RequestToLeaveChair();
			}
			this.ClientServerModule.Root.parent = null;
			this.ClientServerModule.Root.position = C.GetWarpPosition();
			if (this.i_sMovement_cMovement != null)
			{
				this.i_sMovement_cMovement.unnetworked_Client_EnterConstructable(C);
			}
			else if (Net.IsServer)
			{
				base.GetComponent<NetworkView>().RPC("Client_EnterConstructable", RPCMode.Others, new object[]
				{
					C.NetworkViewId
				});
			}
		}

		[RPC]
		public void Server_RequestToEnterConstructable(NetworkViewID CNVID)
		{
			MainConstruct mainConstruct = NetworkViewConverter.NVID2MAINC(CNVID);
			if (mainConstruct != null)
			{
				this.unnetworked_Server_RequestToEnterConstructable(mainConstruct);
			}
		}

		/// <summary>
		/// The settings are copied into RigidbodyMemory before DestroyImmediate so AddRigidbody can
		/// rebuild a matching body. It does nothing when no rigidbody is present.
		/// </summary>
		public void StripRigidbody()
		{
			if (this.ClientServerModule.Rigidbody != null)
			{
				this._rigidbodyMemory = new RigidbodyMemory(this.ClientServerModule.Rigidbody);
				UnityEngine.Object.DestroyImmediate(this.ClientServerModule.Rigidbody);
			}
		}

		/// <summary>
		/// An existing Rigidbody on the root is reused as found. Only a newly added one gets the
		/// remembered settings and FreezeRotation.
		/// </summary>
		public void AddRigidbody()
		{
			if (this.ClientServerModule.Rigidbody == null)
			{
				this.ClientServerModule.Rigidbody = this.ClientServerModule.Root.gameObject.GetComponent<Rigidbody>();
				if (this.ClientServerModule.Rigidbody == null)
				{
					this.ClientServerModule.Rigidbody = this.ClientServerModule.Root.gameObject.AddComponent<Rigidbody>();
					if (this._rigidbodyMemory != null)
					{
						this._rigidbodyMemory.ApplyMemory(this.ClientServerModule.Rigidbody);
					}
					else
					{
						AdvLogger.LogError("Why no memory of the rigidbody?", LogOptions._AlertDevInGame);
					}
					this.ClientServerModule.Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				}
			}
		}

		/// <summary>
		/// When i_cMovement_sMovement is set, the server logic lives in this process and is called
		/// directly; otherwise the chair request goes by RPC to the server.
		/// </summary>
		public void EnterChair(Chair c)
		{
			if (this.i_cMovement_sMovement != null)
			{
				this.i_cMovement_sMovement.unnetworked_Server_RequestToEnterChair(c);
			}
			else
			{
				base.GetComponent<NetworkView>().RPC("Server_RequestToEnterChair", RPCMode.Server, new object[]
				{
					c.GetConstructableOrSubConstructable().NetworkView.viewID,
					c.LocalPosition
				});
			}
		}

		public void ExitChair(Chair c)
		{
			if (this.i_cMovement_sMovement != null)
			{
				this.i_cMovement_sMovement.unnetworked_Server_RequestToLeaveChair();
			}
			else
			{
				base.GetComponent<NetworkView>().RPC("Server_RequestToLeaveChair", RPCMode.Server, new object[0]);
			}
		}

		public void EnterForce(Force f)
		{
			if (this.i_cMovement_sMovement != null)
			{
				this.i_cMovement_sMovement.unnetworked_Server_RequestToEnterForce(f);
			}
			else
			{
				base.GetComponent<NetworkView>().RPC("Server_RequestToEnterForce", RPCMode.Server, new object[]
				{
					f.Id.Id
				});
			}
		}

		public void EnterConstructable(MainConstruct C)
		{
			if (this.i_cMovement_sMovement != null)
			{
				this.i_cMovement_sMovement.unnetworked_Server_RequestToEnterConstructable(C);
			}
			else
			{
				base.GetComponent<NetworkView>().RPC("Server_RequestToEnterConstructable", RPCMode.Server, new object[]
				{
					C.NetworkViewId
				});
			}
		}

		public void ExitForce(Force f)
		{
			if (this.i_cMovement_sMovement != null)
			{
				this.i_cMovement_sMovement.unnetworked_Server_RequestToLeaveForce();
			}
			else
			{
				base.GetComponent<NetworkView>().RPC("Server_RequestToLeaveForce", RPCMode.Server, new object[0]);
			}
		}

		public void RequestTeleport(TeleportPad TP)
		{
			if (this.i_cMovement_sMovement != null)
			{
				this.i_cMovement_sMovement.unnetworked_Server_RequestTeleport(TP);
			}
			else
			{
				base.GetComponent<NetworkView>().RPC("Server_RequestTeleport", RPCMode.Server, new object[]
				{
					TP.MainConstruct.NetworkView.viewID,
					TP.LocalPosition
				});
			}
		}

		/// <summary>
		/// The target is 1.5 units above the block's local origin, in its own frame. If that
		/// conversion throws, the error is logged and the avatar is sent to Vector3.zero. Any chair
		/// or force is left before the move.
		/// </summary>
		public virtual void unnetworked_Server_RequestTeleport(Block B)
		{
			Vector3 teleportPosition = Vector3.zero;
			try
			{
				teleportPosition = B.LocalPointToGlobalPoint(new Vector3(0f, 1.5f, 0f));
			}
			catch (Exception ex)
			{
				AdvLogger.LogException("'LocalPointToGlobalPoint' exception in 'bbMovement.unnetworked_Server_RequestTeleport()'", ex, LogOptions._AlertDevInGame);
			}
			if (this.IsInChair())
			{
				this.unnetworked_Server_RequestToLeaveChair();
			}
			if (this.IsInForce())
			{
				this.unnetworked_Server_RequestToLeaveForce();
			}
			this.ALL_ActuallyFuckingTeleport(teleportPosition);
			// Unlike the other server paths, no direct client interface call is made here; other
			// peers are told only by RPC.
			if (Net.IsServer)
			{
				base.GetComponent<NetworkView>().RPC("Client_Teleported", RPCMode.Others, new object[]
				{
					teleportPosition
				});
			}
		}

		/// <summary>
		/// Shared by server and clients: unparents and moves the root, sets FreezeRotation, and
		/// drops any moving platform so the motor no longer follows it.
		/// </summary>
		private void ALL_ActuallyFuckingTeleport(Vector3 gp)
		{
			this.ClientServerModule.Root.parent = null;
			this.ClientServerModule.Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
			this.ClientServerModule.Root.position = gp;
			this.motor.RemoveMovingPlatform();
		}

		public Quaternion GetHeadRotation()
		{
			return this.ClientServerModule.Head.rotation;
		}

		public Quaternion GetCamRotation()
		{
			return this.ClientServerModule.Cam.rotation;
		}

		public Vector3 GetCamPosition()
		{
			return this.ClientServerModule.Cam.position;
		}

		public Transform GetCamTransform()
		{
			return this.ClientServerModule.Cam;
		}

		public Transform GetRootTransform()
		{
			return this.ClientServerModule.Root;
		}

		public Vector3 GetRootPosition()
		{
			return this.ClientServerModule.Root.position;
		}

		public Transform GetHeadTransform()
		{
			return this.ClientServerModule.Head;
		}

		public Vector3 GetVelocityVector()
		{
			return this.ClientServerModule.Velocity;
		}

		public Force GetForce()
		{
			return this.ClientServerModule.Force;
		}

		public bool IsInForce()
		{
			return this.ClientServerModule.InForce;
		}

		public bool IsInChair()
		{
			return this.ClientServerModule.InChair;
		}

		[RPC]
		public void Client_Teleported(Vector3 GP)
		{
			this.ALL_ActuallyFuckingTeleport(GP);
		}

		[RPC]
		public void Server_RequestTeleport(NetworkViewID CNVID, Vector3 LP)
		{
			Block block = NetworkViewConverter.NVIDandLP2B(CNVID, LP);
			if (block)
			{
				this.unnetworked_Server_RequestTeleport(block);
			}
		}

		/// <summary>
		/// Casts the motor's capsule, fetched with argument 0.15, straight down up to 100 units
		/// against all constructs. The cast result is released on both branches before the method
		/// returns whether anything was hit.
		/// </summary>
		protected bool CheckForVehicle()
		{
			this._ourGridCaster.Setup(this.motor.GetCapsuleReference(0.15f), -Vector3.up, 100f, 1, true);
			GridCastReturn gridCastReturn = this._ourGridCaster.AllConstructs(StaticConstructablesManager.constructables, null);
			if (gridCastReturn.HitSomething)
			{
				gridCastReturn.FinishedWithForNow();
				return true;
			}
			gridCastReturn.FinishedWithForNow();
			return false;
		}

		/// <summary>
		/// The module is null-checked before it is told its owner is destroyed.
		/// </summary>
		public virtual void OnDestroy()
		{
			ClientServerMovementModule clientServerModule = this.ClientServerModule;
			if (clientServerModule == null)
			{
				return;
			}
			clientServerModule.Destroyed();
		}

		/// <summary>
		/// When set, the server logic calls the client logic in this process directly instead of
		/// sending RPCs.
		/// </summary>
		public I_sMovement_cMovement i_sMovement_cMovement = null;

		/// <summary>
		/// When set, client requests call the server logic in this process directly instead of
		/// sending RPCs.
		/// </summary>
		public I_cMovement_sMovement i_cMovement_sMovement = null;

		protected GridCasting _ourGridCaster = new GridCasting();

		[SerializeField]
		public ClientServerMovementModule ClientServerModule = new ClientServerMovementModule();

		/// <summary>
		/// Holds the settings saved by StripRigidbody; it stays null until the first strip.
		/// </summary>
		private RigidbodyMemory _rigidbodyMemory = null;

		public I_Motor motor;
	}
}
