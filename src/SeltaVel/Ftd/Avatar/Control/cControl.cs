/*
 * Turns the local player's input and camera aim into weapon, controller and HUD state, and passes
 * each change on to the server. It uses a directly wired I_cControl_sControl instance when one is
 * set, and NetworkView RPCs when connected. The Set_* methods wire in the collaborators.
 * Set_I_cControl_cMovement gives the weapon module its aiming transform, a back-reference and the
 * network player. RunUpdate first decides whether firing is allowed, then ManageAimPoints raycasts
 * from the camera and sends an aim point on only when it changes. The Client_* RPCs carry replies
 * back into the HUD, the camera control and the active controller.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Profiling;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Common.Controls;

namespace SeltaVel.Ftd.Avatar.Control
{
	using SeltaVel.Common.Controls.Uis;
	using UnityEngine;
	using System.Linq;

	using Core.Logger;
	using PlayerProfiles;
	using GridCasts;
	using GridCasts.Interfaces;
	using Core;

	using Core.Pooling;
	using Build;
	using Core.Enumerations;
	using Core.UiSounds;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.IO;
	using Common.Controls.Hud;
	using Localisation;
	using Localisation.Runtime.FileManagers.Files;
	using Multiplayer.NetworkCommunication;
	using Movement;
	using Ui.Displayer;
	using Object = UnityEngine.Object;

	public class cControl : MonoBehaviour, I_sControl_cControl, I_cInput_cControl, I_c_cControl, I_csSync_cControl, I_world_cControl, I_cBuild_cControl, I_cInteract_cControl, IscControl
	{
		/// <summary>
		/// Localised text for the info-store messages comes from this file, and each Get call also
		/// passes a default English string.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Avatar_Control");
		public WeaponControlModule Weapons = new WeaponControlModule();
		ConstructableControlModule Control = new ConstructableControlModule();
		GridCasting _ourCaster = new GridCasting();
		/// <summary>
		/// The same key is passed to InfoStore.Add for both the personal-control and the AI-control
		/// messages.
		/// </summary>
		int _messageHash = 1241231;
		/// <summary>
		/// Set by a permitted Fire call and cleared by CeaseFire. While it is true, CheckAimPoints
		/// skips the raycast and keeps the existing aim point, so the target stays fixed while
		/// firing.
		/// </summary>
		public bool _fireHeld = false;

		I_cControl_HUD i_cControl_HUD = null;
		I_cControl_sControl i_cControl_sControl = null;
		I_cControl_cMovement i_cControl_cMovement = null;
		I_All_ConstructableSelector i_All_ConstructableSelector = null;
		I_cControl_cCameraControl i_cControl_cCameraControl = null;
		private MGameplay_Ftd _options;
		public ContextualControlTip tip;

		/// <summary>
		/// A single WeaponStatusReturn is reused by every Client_ReceiveWSR call: each payload is
		/// deserialised into it before it goes to the HUD.
		/// </summary>
		WeaponStatusReturn _WSR = new WeaponStatusReturn();

		/// <summary>
		/// Resolves a type only when its name equals int[]'s full name, whatever the assembly name.
		/// Any other type throws SerializationException, which aborts the Deserialize call.
		/// </summary>
		private sealed class IntArrayOnlyBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(int[]).FullName)
				{
					return typeof(int[]);
				}
				throw new SerializationException("Unexpected type in weapon status data: " + typeName);
			}
		}

		/// <summary>
		/// On this component these Server_* handlers only log an error or do nothing. The same
		/// names are used when this class sends its own RPCs.
		/// </summary>
		[RPC]
		public void Server_GiveAimPoint(NetworkViewID CNVID, Vector3 lp)
		{
			AdvLogger.LogError("Server_GiveAimPoint should never be called on client");
		}
		[RPC]
		public void Server_GiveAimPointPoint(Vector3 gp)
		{
			AdvLogger.LogError("Server_GiveAimPointPoint should never be called on client");
		}
		[RPC]
		public void Server_ControlSetBuildMode(bool b)
		{
			AdvLogger.LogError("This should never be called");
		}
		[RPC]
		public void Server_TryToTakeOverThisController(NetworkViewID NVID)
		{
			AdvLogger.LogError("This should never be called");
		}
		[RPC]
		public void Server_Fire()
		{
			AdvLogger.LogError("This should never be called");
		}
		/// <summary>
		/// SendWeaponslotToServer sends this RPC with RPCMode.All, so the sending peer also runs
		/// its own copy, and this empty body makes that a no-op.
		/// </summary>
		[RPC]
		public void Server_SetWeaponSlot(int slot)
		{
		}
		[RPC]
		public void Server_SetControlOfWeaponsStatus(bool b)
		{
		}
		/// <summary>
		/// Fire and TryToTakeOverThisController use either this instance or an RPC. RunUpdate,
		/// ManageAimPoints and SendWeaponslotToServer call this instance when it is set and can
		/// also send the RPC.
		/// </summary>
		public void unnetworked_Set_I_cControl_sControl(I_cControl_sControl i_cControl_sControl)
		{
			this.i_cControl_sControl = i_cControl_sControl;

		}

		public void Set_I_cControl_HUD(I_cControl_HUD i_cControl_HUD)
		{
			this.i_cControl_HUD = i_cControl_HUD;
		}

		/// <summary>
		/// Each call also creates a new GameObject carrying an InteractComputedModule that is set
		/// up with this component and the root transform.
		/// </summary>
		public void Set_I_cControl_cMovement(I_cControl_cMovement i_cControl_cMovement)
		{
			this.i_cControl_cMovement = i_cControl_cMovement;
			Weapons.AimingTransform = i_cControl_cMovement.GetCamTransform();
			Weapons.i_sControl_cControl = this;
			Weapons.NetPlayer = Network.player;
			Control.myTransform = i_cControl_cMovement.GetRootTransform();


			new GameObject().AddComponent<InteractComputedModule>().Setup(this, i_cControl_cMovement.GetRootTransform());

		}


		public void Set_I_All_ConstructableSelector(I_All_ConstructableSelector instance)
		{
			i_All_ConstructableSelector = instance;
		}

		public void Set_I_cControl_cCameraControl(I_cControl_cCameraControl instance)
		{
			i_cControl_cCameraControl = instance;
		}

		/// <summary>
		/// IncreaseWeaponSlot and DecreaseWeaponSlot read WeaponSlotOption from the cached profile
		/// module, so they depend on Awake having run.
		/// </summary>
		public void Awake()
		{
			LoadTextures();
			_options = ProfileManager.Instance.GetModule<MGameplay_Ftd>();
		}

		public void OnDestroy()
		{
			Weapons.IsNull = true;
		}

		public MainConstruct GetConstructable()
		{
			// Needs Set_I_All_ConstructableSelector to have been called, or this dereferences
			// null.
			return i_All_ConstructableSelector.Get_CloseC_in();
		}

		public ConstructableControlModule GetControlModule()
		{
			return Control;
		}

		public void CheckDirection()
		{
			// Runs only on a client that currently has weapon control, as RunUpdate last set it.
			if (Core.Net.IsClient && Weapons.ClientIsInControlOfWeapons)
			{
				Weapons.CheckDirection();
			}
		}

		public void ControlControllers()
		{
			if (Core.Net.IsClient)
			{
				Control.ControlControllers();
			}
		}



		public void OnTrigEnter(ConstructableWeapon CW)
		{
			if (Core.Net.IsClient)//if I was the server I wouldn't have any other players to sense
			{
				if (CW != null)
					Weapons.EnterConrolArea(CW);
			}
		}
		public void OnTrigEnter(ConstructableController CC)
		{
		}

		public void RemoveDistant()
		{
			if (Core.Net.IsClient)
			{
				Weapons.ThrowAwayDistant(transform.position);
			}
		}

		public void RunUpdate()
		{
			// Firing is allowed when no GuiDisplayer exists, or when no GUI is showing and build
			// mode is inactive.
			bool allowFire = GuiDisplayer.GetSingleton() == null || (!GuiDisplayer.GetSingleton().IsAnyGUIShowing() && cBuild.GetSingleton().IsInactive());

			// Build mode vetoes firing even when no GuiDisplayer exists, a case the expression
			// above would otherwise allow.
			if (!cBuild.GetSingleton().IsInactive())
			{
				allowFire = false;
			}

			// The control status is sent only when it changes: to the wired server instance if
			// there is one, and by RPC to other peers when connected.
			if (Weapons.ClientIsInControlOfWeapons != allowFire)
			{
				Weapons.ClientIsInControlOfWeapons = allowFire;
				if (i_cControl_sControl != null)
				{
					i_cControl_sControl.unnetworked_Server_SetControlOfWeaponsStatus(Weapons.ClientIsInControlOfWeapons);
				}
				if (Core.Net.IsConnected)
				{
					GetComponent<NetworkView>().RPC("Server_SetControlOfWeaponsStatus", RPCMode.Others, Weapons.ClientIsInControlOfWeapons);
				}



			}

			// Aim points are refreshed after the control status, so losing control in this call
			// clears the aim point at once.
			ManageAimPoints();

			// The HUD shows the aim point only with weapon control and a slot other than -1;
			// otherwise it is given null.
			if (Weapons.WeaponSlot != -1 && Weapons.ClientIsInControlOfWeapons)
			{
				i_cControl_HUD.SetAimPoint(Weapons.PlayerAimPoint);
			}
			else
			{
				i_cControl_HUD.SetAimPoint(null);
			}
		}

		private void ManageAimPoints()
		{


			// Stays null when there is no weapon control, when the slot is -1, or when
			// CheckAimPoints returns nothing.
			PlayerProvidedAimPoint thisFrameAimPoint = null;

			//every frame set aimpoint to controlled target or nothing

			if (Weapons.ClientIsInControlOfWeapons && Weapons.WeaponSlot != -1)
			{
				thisFrameAimPoint = CheckAimPoints(Weapons.PlayerAimPoint, _fireHeld, Weapons.Team);
			}

			if (thisFrameAimPoint == null)
			{
				if (Weapons.PlayerAimPoint == null)
				{
					//nothing, the server already knows not to aim at anything
				}
				else
				{
					// Only a change from some aim point to none is reported, and Vector3.zero is
					// sent as the clearing value.
					Weapons.PlayerAimPoint = null;
					//update the server, the acitve
					if (i_cControl_sControl != null)
					{
						i_cControl_sControl.unnetworked_Server_GiveAimPointPoint(Vector3.zero);
					}
					// The RPC goes to every other peer whenever this peer is a client or a server.
					if (Core.Net.IsClient || Core.Net.IsServer)
					{
						GetComponent<NetworkView>().RPC("Server_GiveAimPointPoint", RPCMode.Others, Vector3.zero);
					}
				}
			}
			else
			{


				//if both not null, but completely different stuff

				if (Weapons.PlayerAimPoint != null && Weapons.PlayerAimPoint.GetGameWorldPosition() == thisFrameAimPoint.GetGameWorldPosition())
				{
					//NOTHING! It already exists
				}
				else
				{
					// Reached when there was no previous aim point or its world position differs.
					// Unity's Vector3 == treats nearly equal positions as equal, so tiny
					// differences are not resent.
					Weapons.PlayerAimPoint = thisFrameAimPoint;
					// A construct-based point is sent as the construct's network view ID plus a
					// position local to that construct; a plain point is sent as a world position.
					if (thisFrameAimPoint.IsBasedOnAConstruct)
					{
						if (i_cControl_sControl != null)
						{
							i_cControl_sControl.unnetworked_Server_GiveAimPoint(thisFrameAimPoint.Construct, thisFrameAimPoint.LocalPositionInConstruct);
						}
						if (Core.Net.IsClient || Core.Net.IsServer)
						{
							GetComponent<NetworkView>().RPC("Server_GiveAimPoint", RPCMode.Others, thisFrameAimPoint.Construct.NetworkViewId, thisFrameAimPoint.LocalPositionInConstruct);
						}
					}
					else
					{
						if (i_cControl_sControl != null)
						{
							i_cControl_sControl.unnetworked_Server_GiveAimPointPoint(thisFrameAimPoint.GetGameWorldPosition());
						}
						if (Core.Net.IsClient || Core.Net.IsServer)
						{
							GetComponent<NetworkView>().RPC("Server_GiveAimPointPoint", RPCMode.Others, thisFrameAimPoint.GetGameWorldPosition());
						}
					}
				}

			}
		}

		/// <summary>
		/// Raycast filter: it keeps only constructs whose team differs from Control.Team, so
		/// constructs of this team never take part in the cast.
		/// </summary>
		bool SelectionFn(MainConstruct f)
		{
			return f.GetTeam() != Control.Team;
		}

		/// <summary>
		/// Builds this call's aim point. When fire is not held, it casts 10000 units along the
		/// camera's forward axis and makes a new point from the first hit. When fire is held, or
		/// nothing is hit, it keeps currentAimPoint while IsValid, but a miss drops a point whose
		/// TimeSinceCreation exceeds 1. Example: fire released, no hit, point age 0.4, still valid:
		/// it is kept; at age 1.2 the method returns null.
		/// </summary>
		private PlayerProvidedAimPoint CheckAimPoints(PlayerProvidedAimPoint currentAimPoint, bool fireHeld, ObjectId team)
		{

			if (!fireHeld)
			{
				//cast the new stuff here
				Transform tr = CameraManager.GetSingleton().TransformToMove;
				_ourCaster.Setup(tr.position, tr.forward, 10000, 1);
				_ourCaster.ReturnLightBlocks = true;

				// SelectionFn filters by Control.Team, while the hit check below uses the team
				// argument. ManageAimPoints passes Weapons.Team, and SetTeam sets both to the same
				// value.
				var casts = _ourCaster.AllConstructs(StaticConstructablesManager.constructables.Where(SelectionFn));
				casts.Balloons();
				casts.Sort();

				if (casts.HitSomething)
				{
					GridCastHit hit = casts.FirstHit;
					//make aim point - if its owned by their team ignore it
					if (hit.ConstructInvolved != null && hit.ConstructInvolved.iMain.GetTeam() != team)
					{
						//we hit a constrcut, base it on that
						IAllConstructBlock c = hit.ConstructInvolved;
						Vector3 lp = c.SafeGlobalToLocal(hit.InPointGlobal);//because somtimes a raycast can slightly miss and we don't want bad values if tis happens - but in complecity we reobust anyway

						casts.FinishedWithForNow();
						return new PlayerProvidedAimPoint(c, lp);
					}
					else
					{
						//we're not going to use Construct guidelines as we don't know if the blocks actually exists
						Vector3 gp = hit.InPointGlobal;

						casts.FinishedWithForNow();
						return new PlayerProvidedAimPoint(gp);
					}
				}
				else
				{


					// A miss does not clear a young aim point, so it survives brief gaps in the
					// cast.
					if (currentAimPoint != null)
					{
						if (currentAimPoint.TimeSinceCreation > 1f)
						{
							return null;
						}

					}

				}
			}

			// Reached when fire is held, or after a miss with a young point: the current point is
			// kept only while it reports IsValid.
			if (currentAimPoint != null)
			{
				if (!currentAimPoint.IsValid)
				{
					return null;
				}
				else
				{
					return currentAimPoint;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Both must stay in step: Control.Team drives the raycast filter and Weapons.Team the hit
		/// check in CheckAimPoints.
		/// </summary>
		public void SetTeam(ObjectId team)
		{
			Control.Team = team;
			Weapons.Team = team;
		}

		public void SetBuildMode(bool b)
		{

		}



		/// <summary>
		/// The server is sent the view ID of the controller's construct or subconstruct plus the
		/// controller's local position, which together identify the block.
		/// </summary>
		public void TryToTakeOverThisController(ConstructableController CC)
		{
			if (i_cControl_sControl != null)//single player
			{
				i_cControl_sControl.unnetworked_Server_TryToTakeOverThisController(CC);
			}
			else
			{
				GetComponent<NetworkView>().RPC("Server_TryToTakeOverThisController", RPCMode.Server, CC.GetConstructableOrSubConstructable().NetworkView.viewID, CC.LocalPosition);
			}
		}

		/// <summary>
		/// The slot is set as given, with no range check or beep, and then sent on.
		/// </summary>
		public void SetWeaponSlot(int weaponSlot)
		{
			Weapons.WeaponSlot = weaponSlot;
			SendWeaponslotToServer();
		}

		/// <summary>
		/// In Toggle mode the slot steps up through 1 to 5, then wraps to 0, where increasing
		/// stops, and -1 jumps straight to 1; for example 4, 5, 0, 0. In any other mode it sets
		/// slot 0 once, with a beep and the personal-control message.
		/// </summary>
		public void IncreaseWeaponSlot()
		{
			if (_options.WeaponSlotOption == WeaponSlotOptions.Toggle)
			{
				if (Weapons.WeaponSlot == 0) //already increased by one
				{
				}
				else if (Weapons.WeaponSlot != -1)//its not flight controller, so simply inrease by 1
				{
					Weapons.WeaponSlot++;
					//increasing from 5 to 0
					if (Weapons.WeaponSlot > 5)
						Weapons.WeaponSlot = 0; //this should just be it
					SendWeaponslotToServer();
					GUISoundManager.GetSingleton().PlayBeep();
				}
				else //was on -1 - AI, so should increase to 1
				{
					Weapons.WeaponSlot = 1;
					SendWeaponslotToServer();
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}
			else
			{
				//turn off AI / go to 0
				if (Weapons.WeaponSlot != 0)
				{
					Weapons.WeaponSlot = 0;
					SendWeaponslotToServer();
					GUISoundManager.GetSingleton().PlayBeep();
					InfoStore.Add(_messageHash, _locFile.Get("Info_TakingPersonalControl", "<b>TAKING PERSONAL CONTROL OF ALL WEAPONS</b>"));
				}
			}
		}

		/// <summary>
		/// In Toggle mode 0 wraps to 5, then the slot steps down to 1 and then to -1, where
		/// decreasing stops: 0, 5, 4, 3, 2, 1, -1. In other modes it sets -1 once, the value that
		/// makes RunUpdate and ManageAimPoints drop the player's aim point.
		/// </summary>
		public void DecreaseWeaponSlot()
		{
			if (_options.WeaponSlotOption == WeaponSlotOptions.Toggle)
			{
				if (Weapons.WeaponSlot == -1)//already decreased by one
				{
				}
				else if (Weapons.WeaponSlot != 1)//its not the first one so simply decrease
				{
					Weapons.WeaponSlot--;

					//was at 0 so goes to 5
					if (Weapons.WeaponSlot < 0)
						Weapons.WeaponSlot = 5; //this should just be it
					SendWeaponslotToServer();
					GUISoundManager.GetSingleton().PlayBeep();
				}
				else
				{
					Weapons.WeaponSlot = -1;
					SendWeaponslotToServer();
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}
			else
			{
				if (Weapons.WeaponSlot != -1)
				{
					Weapons.WeaponSlot = -1;
					SendWeaponslotToServer();
					InfoStore.Add(_messageHash, _locFile.Get("Info_GivingAiControl", "<b>GIVING AI CONTROL OF ALL WEAPONS</b>"));
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}
		}

		public void CeaseFire()
		{
			_fireHeld = false;
		}

		public void Fire(bool forceFire)
		{
			// Either weapon control or forceFire permits the request. Afterwards _fireHeld freezes
			// aim point updates until CeaseFire.
			if (Weapons.ClientIsInControlOfWeapons | forceFire)//since already check fire
			{
				//unnetworked shouldn't call a loop back here
				if (i_cControl_sControl != null)
				{
					i_cControl_sControl.Server_Fire();
				}
				else
				{
					GetComponent<NetworkView>().RPC("Server_Fire", RPCMode.Server);
				}
				_fireHeld = true;
			}
		}

		public int[] GetKeyPresses()
		{
			return Control.GetKeyPresses();
		}

		[RPC]
		public void Client_ReceiveWSR(byte[] bytes)
		{

			// The payload is expected to be an int[]. If it is not, input becomes null and is
			// passed on to Deserialise as null.
			// BinaryFormatter is obsolete on this runtime (SYSLIB0011) and its Deserialize throws
			// there; the bytes only ever come from a host peer.
#pragma warning disable SYSLIB0011
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			// Any type other than int[] makes Deserialize throw, so this RPC exits before it
			// touches _WSR or the HUD.
			binaryFormatter.Binder = new IntArrayOnlyBinder();
			MemoryStream memorystream = new MemoryStream(bytes);
			int[] input = binaryFormatter.Deserialize(memorystream) as int[];
#pragma warning restore SYSLIB0011


			_WSR.Deserialise(input);
			// The HUD gets the same shared _WSR instance on every call, now holding the latest
			// data.
			i_cControl_HUD.SetWeaponStatusReturn(_WSR);
		}
		public void unnetworked_Client_ReceiveWSR(WeaponStatusReturn WSR)
		{
			i_cControl_HUD.SetWeaponStatusReturn(WSR);
		}

		[RPC]
		public void Client_ThisProjectileFired(NetworkViewID NVID)
		{
			// An unknown view ID, or an object with no IProjectileFollow component, is ignored.
			NetworkView NV = NetworkView.Find(NVID);
			if (NV)
			{
				IProjectileFollow PF = NV.gameObject.GetComponent<IProjectileFollow>();
				if (PF != null)
				{
					unnetworked_Client_ThisProjectileFired(PF);
				}
			}
		}//we use pools for server and client but we still want to call this for the server

		//so the server can see what is being fired

		[RPC]
		public void Client_ThisProjectileFiredByPoolIndex(int poolIndex, int pool)
		{
			// pool chooses the pool: 0 is ProjectilePool, 1 is CramProjectilePool and 2 is
			// AdvProjectilePool. Any other value is ignored, and poolIndex indexes that pool's
			// PoolArray directly.
			if (pool == 0) unnetworked_Client_ThisProjectileFired(Pooler.GetPool<ProjectilePool>().PoolArray[poolIndex]);
			else if (pool == 1) unnetworked_Client_ThisProjectileFired(Pooler.GetPool<CramProjectilePool>().PoolArray[poolIndex]);
			else if (pool == 2) unnetworked_Client_ThisProjectileFired(Pooler.GetPool<AdvProjectilePool>().PoolArray[poolIndex]);
		}

		/// <summary>
		/// Needs Set_I_cControl_cCameraControl to have been called first.
		/// </summary>
		public void unnetworked_Client_ThisProjectileFired(IProjectileFollow P)
		{
			//if its on the server then "Server only visual" won't work, as the server sees everything //possibly using "camera exists" as a test could work
			i_cControl_cCameraControl.SetProjectileFired(P);
		}
		public void unnetworked_Client_SetController(ConstructableController CC)
		{
			Control.ActiveController = CC;
		}
		[RPC]
		public void Client_SetController(NetworkViewID NVID, Vector3 LP)
		{
			// Resolves the controller block from the view ID and local position; if nothing is
			// found, the method only logs.
			ConstructableController CC = NetworkViewConverter.NVIDandLP2B<ConstructableController>(NVID, LP);

			if (CC != null)
			{
				unnetworked_Client_SetController(CC);
			}
			else
			{
				AdvLogger.LogError("Network view doesn't have a controller on it", LogOptions.DebugMessage);
			}



		}
		[RPC]
		public void Client_SetControllerNull()
		{
			Control.ActiveController = null;
		}

		/// <summary>
		/// Unlike Fire, this can notify both ways: the wired instance directly and, when connected,
		/// every peer including this one by RPC.
		/// </summary>
		private void SendWeaponslotToServer()
		{
			if (i_cControl_sControl != null)
			{
				i_cControl_sControl.Server_SetWeaponSlot(Weapons.WeaponSlot);
			}
			if (Core.Net.IsConnected)
			{
				//didn't work when(improverlly) SetWeaponSlot(int weaponslot) ... if(b)networkviewid should send (BitStream bs,NetworkMessageInfo nmi)
				GetComponent<NetworkView>().RPC("Server_SetWeaponSlot",
					RPCMode.All,
					Weapons.WeaponSlot);
			}
		}

		public int GetWeaponSlot()
		{
			return Weapons.WeaponSlot;
		}


		public Texture2D change_boat;
		public Texture2D change_airplane;


		/// <summary>
		/// The as-cast leaves a field null when its resource is missing or is not a Texture2D.
		/// </summary>
		private void LoadTextures()
		{
			change_boat = (Resources.Load("change-boat") as Texture2D);
			change_airplane = (Resources.Load("change-airplane") as Texture2D);
		}

		public void RunSendToHUD()
		{
			// ControlUpdate timing wraps the tip and HUD work and runs only while profiling is
			// active.
			if (P.Active) AbstractModule<AvatarProfiler>.Instance.ControlUpdate.Start();

			CreateContextTips();

			//tutorial uses controller for targeting things
			if (Control.ActiveController)//singleplayer tuorial is the only place that uses it afaik
			{
				i_cControl_HUD.SetRemoteController(Control.ActiveController.IsRemoteControlled());
			}
			else
			{
				i_cControl_HUD.SetRemoteController(false);
			}

			if (P.Active) AbstractModule<AvatarProfiler>.Instance.ControlUpdate.Finish();
		}

		public void CreateContextTips()
		{
			// Starts empty. A controller mode not matched below leaves it empty, apart from any
			// pending tip.
			var tips = new ContextualControlTips();

			//controller parts
			if (Control.ActiveController && Control.ActiveController.MainConstruct != null)
			{
				enumConstructableControllerModes conType = Control.ActiveController.Data.Type.Us;
				IVisibilityFlags flags = Control.ActiveController.MainConstruct.SettingsRestricted;

				if (conType == enumConstructableControllerModes.waterSimple)
				{
					tips = HudDisplay.GetTips(ControlSetChoice.WaterOnly, flags);
				}
				else if (conType == enumConstructableControllerModes.air)
				{
					tips = HudDisplay.GetTips(ControlSetChoice.AirOnly, flags);
				}
				else if (conType == enumConstructableControllerModes.fortress)
				{
					tips = HudDisplay.GetTips(ControlSetChoice.Fortress, flags);
				}
				else if (conType == enumConstructableControllerModes.complex)
				{
					tips = HudDisplay.GetTips(ControlSetChoice.Complex, flags);
				}
				else if (conType == enumConstructableControllerModes.thruster)
				{
					tips = HudDisplay.GetTips(ControlSetChoice.Thruster, flags);
				}
				else if (conType == enumConstructableControllerModes.spinblock)
				{
					tips = HudDisplay.GetTips(ControlSetChoice.SpinBlock, flags);
				}
			}


			// A pending tip is shown only once: it is added to this call's tips and then cleared.
			if (tip != null)
			{
				tips.Add(tip);
				tip = null;
			}


			i_cControl_HUD.SetControlTips(tips);

			// The HUD's construct is chosen in this order: the construct being built while build
			// mode is active, then the active controller's construct, then the closest one.
			MainConstruct mainConstruct = null;
			//we have something to use the computer so lets use that
			if (cBuild.GetSingleton() != null && !cBuild.GetSingleton().IsInactive())
			{
				mainConstruct = cBuild.GetSingleton().GetCC();
			}
			else if (Control.ActiveController != null)
			{
				mainConstruct = Control.ActiveController.MainConstruct as MainConstruct;
			}
			else //use clostest
			{
				mainConstruct = i_All_ConstructableSelector.Get_CloseC_in();
			}

			if (mainConstruct != null && mainConstruct.Exists)
			{
				if (mainConstruct.iBlockTypeStorage.ControllerStore.Count > 0)
				{
					// Warns only when every controller block faces backwards; a single controller
					// facing any other way stops the warning.
					if (!mainConstruct.iBlockTypeStorage.ControllerStore.Blocks.Any(t =>
						    OrientationCalcs.DetermineBlockOrientation(t.LocalForward) != enumBlockOrientations.backwards))
					{
						InfoStore.Add(_locFile.Get("Info_VehicleBackwards",
							"Are you building your vehicle backwards? (Controller is facing backwards)"));
					}
				}

				// Only thrusters on the main construct count, not those on subconstructs. Example:
				// 5 facing Backwards and 2 facing Forwards gives correct 5 and backwards 2, so the
				// propulsion message is added.
				int correct = mainConstruct.ThrustersRestricted.Modules
					.Count(t => t.User.IsOnSubConstructable == false && t.OrientationWithRespectToConstruct == Orientations.Backwards);
;
				int backwards= mainConstruct.ThrustersRestricted.Modules
					.Count(t => t.User.IsOnSubConstructable == false && t.OrientationWithRespectToConstruct == Orientations.Forwards);

				if(correct > backwards)
				{
						InfoStore.Add(_locFile.Get("Info_VehiclePropulsionBackwards",
							"Are you building your vehicle backwards? (Most propulsion is facing backwards)"));
				}
			}
			
			// Called even when mainConstruct is null or no longer Exists.
			i_cControl_HUD.GiveConstructableStuff(mainConstruct);
		}
	}
}
