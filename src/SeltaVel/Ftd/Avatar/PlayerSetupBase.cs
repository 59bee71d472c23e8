/*
 * Builds and runs one player avatar. Setup adds a set of role components to the GameObject, chosen
 * by the player type, and links them to each other through narrow interfaces. The per-frame
 * handlers registered in Start then call whichever of those components that type received. Types
 * cc, sc and unnetworked get the client-side c components; sc, unnetworked and so get the
 * server-side s components; co gets the o components; sc and unnetworked link their c and s halves
 * directly. SetupModel has to run before Setup, which reads repair-arm, invisible-part and
 * mesh-name settings from the model, and before the first update, which reads the model's
 * collider.
 */
using System;

using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Control;
using SeltaVel.Ftd.Avatar.Energy;
using SeltaVel.Ftd.Avatar.Health;
using SeltaVel.Ftd.Avatar.HUD;
using SeltaVel.Ftd.Avatar.Input;
using SeltaVel.Ftd.Avatar.Interact;
using SeltaVel.Ftd.Avatar.ResourceStorage;
using SeltaVel.Ftd.Avatar.Items;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Effects.Explosions;

using UnityEngine;
using SeltaVel.Environments;
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Profiling;

namespace SeltaVel.Ftd.Avatar
{
	
	public class PlayerSetupBase : ThreadedGameObject
	{
		/// <summary>
		/// Localisation file loaded once by the static constructor and used by GetNetString.
		/// </summary>
		public static ILocFile _locFile;
		/// <summary>
		/// Set by the first Setup call, so components are added and linked only once; later Setup
		/// calls only change the team, type, network player and index.
		/// </summary>
		protected bool initiated = false;
		/// <summary>
		/// Decides which component sets Setup adds and which calls FixedRun, RunUpdate and
		/// RunLateUpdate make.
		/// </summary>
		protected enumPlayerType type = enumPlayerType.cc;

		public ObjectId team = ObjectId.NoLinkage;

		/// <summary>
		/// Assigned only when networked; in unnetworked play it keeps its default.
		/// </summary>
		public NetworkPlayer myNetworkPlayerOnServer;

		/// <summary>
		/// Index from the multiplayer player list. It stays 0 when unnetworked, so IsPrimary
		/// returns true there.
		/// </summary>
		protected int playerIndex;

		/// <summary>
		/// The six sync fields below hold just two components, csSync_ and scSync_, each seen
		/// through a client, a server and an o-side interface; the first Setup assigns all six.
		/// </summary>
		protected I_c_csSync i_c_csSync;

		protected I_c_scSync i_c_scSync;

		protected I_s_scSync i_s_scSync;

		protected I_s_csSync i_s_csSync;

		protected I_o_scSync i_o_scSync;

		protected I_o_csSync i_o_csSync;

		/// <summary>
		/// Public view of sEnergy, set only for the types that get the server block (sc,
		/// unnetworked and so); it stays null for cc and co.
		/// </summary>
		public I_world_sEnergy i_world_sEnergy;

		private csSync csSync_;

		private scSync scSync_;

		/// <summary>
		/// Client-side components, assigned only for cc, sc and unnetworked; the update handlers
		/// guard their use with the same type test.
		/// </summary>
		private I_c_cMovement i_c_cMovement;

		private I_c_cItem i_c_cItem;

		private I_c_cInteract i_c_cInteract;

		private I_c_cControl i_c_cControl;

		private I_c_cRepair i_c_cRepair;

		private I_c_cBuild i_c_cBuild;

		private I_c_HUD i_c_HUD;

		private I_c_cHealth i_c_cHealth;

		private I_c_cInput i_c_cInput;

		private I_c_cEnergy i_c_cEnergy;

		private I_c_cResourceStorage i_c_cResourceStorage;

		private I_c_cInterface i_c_cInterface = null;

		/// <summary>
		/// Server-side components, assigned only for sc, unnetworked and so.
		/// </summary>
		private I_s_sMovement i_s_sMovement;

		private I_s_sItem i_s_sItem;

		private I_s_sInteract i_s_sInteract;

		private I_s_sControl i_s_sControl;

		private I_s_sRepair i_s_sRepair;

		private I_s_sBuild i_s_sBuild;

		private I_s_sHealth i_s_sHealth;

		private I_s_sEnergy i_s_sEnergy;

		private I_s_sResourceStorage i_s_sResourceStorage;

		private I_All_ConstructableSelector i_All_ConstructableSelector;

		private I_sco_ConstructableSelector i_sco_ConstructableSelector;

		/// <summary>
		/// o-side components. oMovement, oItem, oControl and oResourceStorage are set only for co,
		/// while oRepair is set for both so and co.
		/// </summary>
		private I_o_oMovement i_o_oMovement;

		private I_o_oRepair i_o_oRepair;

		private I_o_oItem i_o_oItem;

		private I_o_oControl i_o_oControl;

		private I_o_oResourceStorage i_o_oResourceStorage;

		/// <summary>
		/// Damage logger built for the team and its resource store; the item, control and client
		/// interface components all share it.
		/// </summary>
		private IDamageLogger gunnerReward;

		private IModelConfig _model;

		/// <summary>
		/// Root of the spawned model, as returned by SpawnIn in SetupModel; RunUpdate checks its
		/// collider every frame.
		/// </summary>
		private Transform _modelTransform;

		public string GetNetString()
		{
			// On the server the view IDs come from the server-side sync interfaces. Clients also
			// show latency scaled by 1000 and rounded (0.0437 becomes 44 ms) and the movement
			// module's message rate.
			if (Net.IsServer)
			{
				return _locFile.Format("String_Net", "C->S:{0}, S->C:{1}", i_s_csSync.ViewId, i_s_scSync.ViewId);
			}
			return _locFile.Format("String_NetWithLatency", "C->S:{0}, S->C:{1} (Latency {2}ms)({3}/s)", i_c_csSync.ViewId, i_c_scSync.ViewId, Mathf.Round((float)base.GetComponent<SeltaVel.Ftd.Avatar.Movement.bbMovement>().ClientServerModule.NI.Latency * 1000f), base.GetComponent<SeltaVel.Ftd.Avatar.Movement.bbMovement>().ClientServerModule.NI.MessagesPerSecond.R0());
		}

		static PlayerSetupBase()
		{
		
			// Runs once before the type is first used, so _locFile is ready for every instance.
			_locFile = Loc.GetFile("Avatar_PlayerSetupBase");
		}

		public GullAimPoint GullAimPoint { get; private set; }

		public override void Awake()
		{
			base.Awake();
			// Position frame tied to this transform inside the main planet frame. The callback
			// hands back the transform, except when setting while the transform's root carries an
			// AllConstructGameObject; in that case it returns null.
			base.SetFrame(new GlobalPositionRelativeToTransform(PlanetList.MainFrame, base.transform, (Transform t, GlobalPositionRelativeToTransform.GetSet getset) => {
                if (getset == GlobalPositionRelativeToTransform.GetSet.Set && t.root.GetComponent<AllConstructGameObject>() != null)
                {
                    return null;
                }
                return t;
            }));
			// Aim point that follows this avatar's transform; OnDestroy cleans it up and clears
			// it.
			GullAimPoint = new GullAimPoint();
			GullAimPoint.Transform = base.transform;
		}

		public void Start()
		{
			// With neither server nor client running, the avatar sets itself up as unnetworked on
			// the local team, so SetupModel must already have run by this point.
			if (!Net.IsServer && !Net.IsClient)
			{
				Setup(UnityEngine.Network.player, enumPlayerType.unnetworked, GAME_STATE.MyTeam);
			}
			// Handlers are registered only here, so nothing per-frame runs before Start. Each
			// handler relies on Setup having filled the fields for its type.
			GameEvents.PreFixedUpdateEvent.RegWithEvent(new Action<ITimeStep>(FixedRun));
			GameEvents.PreUpdateEvent.RegWithEvent(new Action<ITimeStep>(RunUpdate));
			GameEvents.PreLateUpdate.RegWithEvent(new Action(RunLateUpdate), false);
			GameEvents.SceneChange.RegWithEvent(new Action(SceneChanged), false);
			base.Rigidbody = base.GetComponent<Rigidbody>();
		}

		private void SceneChanged()
		{
			// Destroying the GameObject leads to OnDestroy, which unregisters the handlers and the
			// player.
			UnityEngine.Object.Destroy(base.gameObject);
		}

		/// <summary>
		/// These four methods need Setup first, because the sync fields are null until then. The
		/// client creates the client-to-server ID and returns it; the server side only receives
		/// IDs.
		/// </summary>
		public void Server_SetServerToClientNetworkViewID(NetworkViewID scNVID)
		{
			i_s_scSync.SetNetworkViewID(scNVID);
		}

		public void Client_SetServerToClientNetworkViewID(NetworkViewID scNVID)
		{
			i_c_scSync.SetNetworkViewID(scNVID);
		}

		public NetworkViewID Client_SetupAndReturnClientToServerNetworkViewID()
		{
			return i_c_csSync.SetupAndReturnNetworkViewID();
		}

		public void Server_SetupClientToServerNetworkViewID(NetworkViewID csNVID)
		{
			i_s_csSync.SetNetworkViewID(csNVID);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			StaticPlayers.UnregisterPlayer(this);
			// New delegates built from the same instance methods compare equal to the ones
			// registered in Start.
			GameEvents.PreFixedUpdateEvent.UnregWithEvent(new Action<ITimeStep>(FixedRun));
			GameEvents.PreUpdateEvent.UnregWithEvent(new Action<ITimeStep>(RunUpdate));
			GameEvents.PreLateUpdate.UnregWithEvent(new Action(RunLateUpdate));
			GameEvents.SceneChange.UnregWithEvent(new Action(SceneChanged));
			GullAimPoint.CleanUp();
			GullAimPoint = null;
		}

		public bool IsLocal()
		{
			// True for cc, sc and unnetworked, the same three types that receive the client
			// components; so and co return false.
			if (this.type != enumPlayerType.sc && this.type != enumPlayerType.unnetworked && this.type != enumPlayerType.cc)
			{
				return false;
			}
			return true;
		}

		public bool IsPrimary()
		{
			return playerIndex == 0;
		}

		public DamageablePlayer DamageToPlayer { get; private set; }

		/// <summary>
		/// Can be called more than once: the network fields, team and type update on every call,
		/// but components are added only on the first, using the type and team given then. For
		/// example, type sc runs both the client and server blocks and links them directly, while
		/// type co runs only the o block and adds oFunctionalityStripper.
		/// </summary>
		public void Setup(NetworkPlayer NP, enumPlayerType type, ObjectId playerTeam)
		{
			
			// The unnetworked case leaves the network player and index at their defaults.
			if (!Net.IsClient && !Net.IsServer)
			{
			}
			else
			{
				myNetworkPlayerOnServer = NP;
				playerIndex = MultiplayerManager.Instance.Players.GetPlayerIndexForNetworkPlayer(NP);
			}
			team = playerTeam;
			this.type = type;
			// The name tag is instantiated on every call with so or co, not only on the first.
			if (type == enumPlayerType.so || type == enumPlayerType.co)
			{
				R_Gameplay.PlayerName.InstantiateACopy().Setup(base.transform, MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(NP));
			}
			if (!initiated)
			{
				initiated = true;
				ConstructableSelector constructableSelector = base.gameObject.AddComponent<ConstructableSelector>();
				i_All_ConstructableSelector = constructableSelector;
				i_sco_ConstructableSelector = constructableSelector;
				// Both child objects must exist under this transform; if either is missing, Find
				// returns null and reading its gameObject throws.
				csSync_ = base.transform.Find("csSync").gameObject.AddComponent<csSync>();
				scSync_ = base.transform.Find("scSync").gameObject.AddComponent<scSync>();
				i_c_csSync = csSync_;
				i_c_scSync = scSync_;
				i_s_scSync = scSync_;
				i_s_csSync = csSync_;
				i_o_scSync = scSync_;
				i_o_csSync = csSync_;
				PlayerDamageLogger playerDamageLogger = new PlayerDamageLogger();
				playerDamageLogger.Setup(team, ResourceManager.GetResourceStore(team));
				gunnerReward = playerDamageLogger;
				// These start as null and only the client block fills them; the server block reads
				// them afterwards.
				cHealth cHealth = null;
				cRepair cRepair = null;
				cBuild cBuild = null;
				cControl cControl = null;
				cMovement cMovement = null;
				cEnergy cEnergy = null;
				if (type == enumPlayerType.cc || type == enumPlayerType.sc || type == enumPlayerType.unnetworked)
				{
					cMovement = base.gameObject.AddComponent<cMovement>();
					cItem cItem = base.gameObject.AddComponent<cItem>();
					cInteract cInteract = base.gameObject.AddComponent<cInteract>();
					cControl = base.gameObject.AddComponent<cControl>();
					cRepair = base.gameObject.AddComponent<cRepair>();
					cBuild = base.gameObject.AddComponent<cBuild>();
					cHealth = base.gameObject.AddComponent<cHealth>();
					HUD.HUD hUD = base.gameObject.AddComponent<HUD.HUD>();
					SeltaVel.Ftd.Avatar.Input.cInput cInput = base.gameObject.AddComponent<SeltaVel.Ftd.Avatar.Input.cInput>();
					cEnergy = base.gameObject.AddComponent<cEnergy>();
					cResourceStorage cResourceStorage = base.gameObject.AddComponent<cResourceStorage>();
					ClientInterface clientInterface = base.gameObject.AddComponent<ClientInterface>();
					i_c_cMovement = cMovement;
					i_c_cItem = cItem;
					i_c_cInteract = cInteract;
					i_c_cControl = cControl;
					i_c_cRepair = cRepair;
					i_c_cBuild = cBuild;
					i_c_cHealth = cHealth;
					i_c_HUD = hUD;
					i_c_cInput = cInput;
					i_c_cInterface = clientInterface;
					i_c_cEnergy = cEnergy;
					i_c_cResourceStorage = cResourceStorage;
					// The client interface receives references to most client components, plus the
					// camera-control views that cMovement hands out.
					i_c_cInterface.Set_I_All_cBuild(cBuild);
					i_c_cInterface.Set_I_All_ConstructableSelector(constructableSelector);
					i_c_cInterface.Set_I_All_Movement(cMovement);
					i_c_cInterface.Set_I_world_cBuild(cBuild);
					i_c_cInterface.Set_I_world_cControl(cControl);
					i_c_cInterface.Set_I_world_cItem(cItem);
					i_c_cInterface.Set_I_world_cRepair(cRepair);
					i_c_cInterface.Set_I_world_cMovement(cMovement);
					// cMovement exposes several camera-control interfaces through one generic
					// getter, and each consumer asks for the one it uses.
					i_c_cInterface.Set_I_world_cCameraControl(i_c_cMovement.GetCameraControlInterface<I_world_cCameraControl>());
					i_c_cInterface.Set_I_cControl_cCameraControl(i_c_cMovement.GetCameraControlInterface<I_cControl_cCameraControl>());
					i_c_cInterface.SetGunnerReward(gunnerReward);
					i_c_cInterface.SetGlobalPositionObject(GlobalPosition);
					i_c_cBuild.SetTeam(team);
					i_c_cBuild.Set_I_cBuild_cMovement(cMovement);
					i_c_cBuild.Set_I_cBuild_cControl(cControl);
					i_c_cInteract.Set_I_All_cBuild(cBuild);
					i_c_cInteract.Set_I_All_Movement(cMovement);
					// Passes an arm count of 2 together with the model's flag for whether repair
					// arms are present.
					i_c_cRepair.SetNumberOfArms(_model.AreRepairArmsPresent, 2);
					i_c_cMovement.Set_I_All_cBuild(cBuild);
					i_c_cMovement.NameInvisibleParts(_model.PartsToBeInvisibleInFirstPerson);
					i_c_cControl.Set_I_cControl_cMovement(cMovement);
					i_c_cControl.Set_I_All_ConstructableSelector(constructableSelector);
					i_c_cControl.SetTeam(team);
					i_c_HUD.Set_I_All_Movement(cMovement);
					i_c_cRepair.Set_I_cRepair_HUD(hUD);
					i_c_HUD.SetTeam(team);
					// For sc and unnetworked, this is called again further down with
					// sControl.Weapons after the server components exist.
					i_c_HUD.SetWeaponControl(cControl.Weapons);
					i_c_cMovement.Set_I_cMovement_HUD(hUD);
					i_c_cItem.Set_I_All_ConstructableSelector(constructableSelector);
					i_c_cItem.SetGunnerReward(gunnerReward);
					i_c_cItem.SetSearchTerms(_model.ItemPlacementMeshName);
					i_c_cInteract.Set_I_cInteract_cControl(cControl);
					i_c_cEnergy.Set_cEnergy_HUD(hUD);
					i_c_cHealth.Set_I_cHealth_HUD(hUD);
					i_c_cResourceStorage.Set_I_cResourceStorage_HUD(hUD);
					i_c_cInput.Set_I_cInput_cCameraControl(i_c_cMovement.GetCameraControlInterface<I_cInput_cCameraControl>());
					i_c_cControl.Set_I_cControl_cCameraControl(i_c_cMovement.GetCameraControlInterface<I_cControl_cCameraControl>());
					i_c_cBuild.Set_I_cBuild_cCameraControl(i_c_cMovement.GetCameraControlInterface<I_cBuild_cCameraControl>());
					i_c_csSync.Set_I_csSync_cMovement(cMovement);
					i_c_scSync.Set_I_scSync_cMovement(cMovement);
					i_c_csSync.Set_I_csSync_cControl(cControl);
					// Of the three client types, cc is the only one whose item controller is
					// marked as not local.
					if (type == enumPlayerType.cc)
					{
						i_c_cItem.SetControllerIsLocal(false);
					}
					else
					{
						i_c_cItem.SetControllerIsLocal(true);
					}
					i_c_cInput.Set_I_cInput_cMovement(cMovement);
					i_c_cInput.Set_I_cInput_cItem(cItem);
					i_c_cInput.Set_I_cInput_cRepair(cRepair);
					i_c_cInput.Set_I_cInput_cControl(cControl);
					i_c_cInput.Set_I_cInput_cInteract(cInteract);
					i_c_cInput.Set_I_cInput_cBuild(cBuild);
					i_c_cInput.Set_I_All_ConstructableSelector(i_All_ConstructableSelector);
					i_c_cInput.Set_I_cInput_cResourceStorage(cResourceStorage);
					i_c_cInteract.Set_I_cInteract_HUD(hUD);
					i_c_cControl.Set_I_cControl_HUD(hUD);
					i_c_cBuild.Set_I_cBuild_HUD(hUD);
					i_c_cItem.Set_I_All_Movement(cMovement);
					i_c_cBuild.Set_I_All_ConstructableSelector(i_All_ConstructableSelector);
					i_c_cBuild.Set_I_All_Movement(cMovement);
					i_sco_ConstructableSelector.Set_I_All_Movement(cMovement);
				}
				if (type == enumPlayerType.sc || type == enumPlayerType.unnetworked || type == enumPlayerType.so)
				{
					sMovement sMovement = base.gameObject.AddComponent<sMovement>();
					sItem sItem = base.gameObject.AddComponent<sItem>();
					sControl sControl = base.gameObject.AddComponent<sControl>();
					sRepair sRepair = base.gameObject.AddComponent<sRepair>();
					sBuild sBuild = base.gameObject.AddComponent<sBuild>();
					sInteract sInteract = base.gameObject.AddComponent<sInteract>();
					sHealth sHealth = base.gameObject.AddComponent<sHealth>();
					sEnergy sEnergy = base.gameObject.AddComponent<sEnergy>();
					sResourceStorage sResourceStorage = base.gameObject.AddComponent<sResourceStorage>();
					// The server components receive the network player, which keeps its default
					// when unnetworked.
					sHealth.NetworkPlayer = myNetworkPlayerOnServer;
					i_s_sMovement = sMovement;
					i_s_sItem = sItem;
					i_s_sControl = sControl;
					i_s_sRepair = sRepair;
					i_s_sBuild = sBuild;
					i_s_sInteract = sInteract;
					i_s_sHealth = sHealth;
					i_s_sEnergy = sEnergy;
					i_world_sEnergy = sEnergy;
					i_s_sResourceStorage = sResourceStorage;
					i_s_sControl.SetNetworkPlayer(myNetworkPlayerOnServer);
					i_s_sControl.SetGunnerReward(gunnerReward);
					i_s_sControl.SetTeam(team);
					i_s_sControl.Set_I_All_Movement(sMovement);
					i_s_sControl.Set_I_All_ConstructableSelector(constructableSelector);
					i_s_sItem.SetNetworkPlayer(myNetworkPlayerOnServer);
					i_s_sRepair.SetTeam(team);
					i_s_sRepair.SetNumberOfArms(_model.AreRepairArmsPresent, 2);
					i_s_sBuild.SetTeam(team);
					i_s_sItem.Set_I_All_ConstructableSelector(constructableSelector);
					i_s_sItem.SetGunnerReward(gunnerReward);
					i_s_sMovement.Set_I_sMovement_cMovement(cMovement);
					i_s_sItem.SetPlayerIndex(playerIndex);
					i_s_sItem.SetSearchTerms(_model.ItemPlacementMeshName);
					i_s_sEnergy.Set_I_sEnergy_cEnergy(cEnergy);
					i_s_sEnergy.Set_I_sEnergy_sHealth(sHealth);
					i_s_sEnergy.Set_I_sEnergy_sMovement(sMovement);
					i_s_sEnergy.SetNetworkPlayer(myNetworkPlayerOnServer);
					i_s_sResourceStorage.SetTeam(team);
					i_s_scSync.Set_I_scSync_sMovement(sMovement);
					i_s_csSync.Set_I_csSync_sMovement(sMovement);
					i_s_csSync.Set_I_csSync_sControl(sControl);
					i_s_sMovement.Set_I_sMovement_cMovement(cMovement);
					i_s_sItem.Set_I_All_Movement(sMovement);
					i_s_sRepair.Set_I_All_Movement(sMovement);
					i_s_sRepair.Set_I_All_ConstructableSelector(i_All_ConstructableSelector);
					// sc and unnetworked hold both halves, so the unnetworked_ setters link the c
					// and s components straight to each other.
					if (type == enumPlayerType.sc || type == enumPlayerType.unnetworked)
					{
						i_s_sMovement.SetControlIsLocal(true);
						i_c_cControl.unnetworked_Set_I_cControl_sControl(sControl);
						i_c_cItem.unnetworked_Set_I_cItem_sItem(sItem);
						i_c_cRepair.unnetworked_Set_I_cRepair_sRepair(sRepair);
						i_c_cBuild.unnetworked_Set_I_cBuild_sBuild(sBuild);
						i_c_cInteract.unnetworked_Set_I_cInteract_sInteract(sInteract);
						i_c_cMovement.unnetworked_Set_I_cMovement_sMovement(sMovement);
						i_c_cResourceStorage.Set_I_cResourceStorage_sResourceStorage(sResourceStorage);
						i_s_sHealth.unnetworked_Set_I_sHealth_cHealth(cHealth);
						i_s_sRepair.unnetworked_Set_I_sRepair_cRepair(cRepair);
						i_s_sBuild.unnetworked_Set_I_sBuild_cBuild(cBuild);
						i_s_sControl.unnetworked_Set_I_sControl_cControl(cControl);
						i_c_HUD.SetWeaponControl(sControl.Weapons);
					}
                    else if (type == enumPlayerType.so)
                    {
                        // For so, movement control is not local, and o-side repair and health take
                        // the place of the client components in the server's repair and health
                        // links.
                        i_s_sMovement.SetControlIsLocal(false);
                        oRepair oRepair = base.gameObject.AddComponent<oRepair>();
                        i_o_oRepair = oRepair;
                        i_s_sRepair.unnetworked_Set_I_sRepair_cRepair(oRepair);
                        i_o_oRepair.SetNumberOfArms(_model.AreRepairArmsPresent, 2);
                        oHealth oHealth = base.gameObject.AddComponent<oHealth>();
                        i_s_sHealth.unnetworked_Set_I_sHealth_oHealth(oHealth);
                    }
                    // Whichever block runs last sets the selector's movement, so for sc and
                    // unnetworked it ends up on sMovement rather than on cMovement.
                    i_sco_ConstructableSelector.Set_I_All_Movement(sMovement);
                }
				// co gets only o components; its oHealth is added but not kept in any field.
				if (type == enumPlayerType.co)
				{
					oMovement oMovement = base.gameObject.AddComponent<oMovement>();
					i_o_oMovement = oMovement;
					oRepair oRepair2 = base.gameObject.AddComponent<oRepair>();
					oItem oItem = base.gameObject.AddComponent<oItem>();
					i_o_oRepair = oRepair2;
					i_o_oItem = oItem;
					i_o_oRepair.SetNumberOfArms(_model.AreRepairArmsPresent, 2);
					i_o_scSync.Set_I_scSync_oMovement(oMovement);
					i_sco_ConstructableSelector.Set_I_All_Movement(oMovement);
					i_o_oItem.Set_I_All_Movement(oMovement);
					i_o_oItem.Set_I_All_ConstructableSelector(constructableSelector);
					i_o_oItem.SetGunnerReward(gunnerReward);
					i_o_oItem.SetPlayerIndex(playerIndex);
					i_o_oItem.SetSearchTerms(_model.ItemPlacementMeshName);
					base.gameObject.AddComponent<oHealth>();
					oControl oControl = base.gameObject.AddComponent<oControl>();
					i_o_oControl = oControl;
					i_o_oControl.Set_I_cControl_cMovement(oMovement);
					i_o_oControl.SetTeam(team);
					i_o_oControl.Set_I_All_ConstructableSelector(constructableSelector);
					oResourceStorage oResourceStorage = base.gameObject.AddComponent<oResourceStorage>();
					i_o_oResourceStorage = oResourceStorage;
					i_o_csSync.Set_I_csSync_oMovement(oMovement);
				}
				if (type == enumPlayerType.so || type == enumPlayerType.co)
				{
					// Added for both o-side types, so and co.
					base.gameObject.AddComponent<oFunctionalityStripper>();
				}
				// Registration happens only on the first Setup; OnDestroy unregisters the player.
				DamageToPlayer = base.gameObject.EnsureComponent<DamageablePlayer>();
				StaticPlayers.RegisterPlayer(this);
			}
		}

		/// <summary>
		/// Calls run in a fixed order: client work for the local types, then server work, with co
		/// handled on its own. For cc, cMovement simulates movement; for sc and unnetworked,
		/// sMovement does it in the server block.
		/// </summary>
		private void FixedRun(ITimeStep dt)
		{
			if (P.Active) AbstractModule<AvatarProfiler>.Instance.CompleteFixedUpdate.Start();
			if (this.type == enumPlayerType.cc || this.type == enumPlayerType.sc || this.type == enumPlayerType.unnetworked)
			{
				i_c_cInput.RunFixedUpdate();
				i_c_cBuild.RunFixedUpdate();
				i_c_cRepair.RunFixedUpdate();
				i_c_cItem.RunFixedUpdate();
				if (this.type == enumPlayerType.cc)
				{
					i_c_cMovement.SimulateMovement();
				}
				// The client-to-server sync is serialised after the input, build, repair and item
				// updates and before the control checks.
				i_c_csSync.unnetworked_OnSerializeNetworkView();
				i_c_cControl.CheckDirection();
				i_c_cControl.ControlControllers();
				i_c_cEnergy.RunFixedUpdate();
				i_c_cHealth.RunFixedUpdate();
			}
			if (this.type == enumPlayerType.sc || this.type == enumPlayerType.unnetworked || this.type == enumPlayerType.so)
			{
				i_s_sControl.CheckDirection();
				i_s_sControl.ControlControllers();
				i_s_sItem.RunFixedUpdate();
				i_s_sMovement.SimulateMovement();
				// The server-to-client sync is serialised straight after the server movement
				// simulation.
				i_s_scSync.unnetworked_OnSerializeNetworkView();
				i_s_sEnergy.RunFixedUpdate();
				i_s_sRepair.RunFixedUpdate();
				i_s_sHealth.RunFixedUpdate();
				if (this.type == enumPlayerType.so)
				{
					i_o_oRepair.RunFixedUpdate();
				}
				i_s_sResourceStorage.RunFixedUpdate();
			}
			else if (this.type == enumPlayerType.co)
			{
				i_o_oMovement.SimulateMovement();
				i_o_oRepair.RunFixedUpdate();
				i_o_oControl.CheckDirection();
			}
			if (P.Active) AbstractModule<AvatarProfiler>.Instance.CompleteFixedUpdate.Finish(-1);
		}

		private void RunUpdate(ITimeStep dt)
		{
			if (P.Active) AbstractModule<AvatarProfiler>.Instance.CompleteUpdate.Start();
			// Collider generation runs from the current position every frame while the model's
			// collider is enabled and the avatar has no parent.
			if (_modelTransform.GetComponent<Collider>().enabled && base.transform.parent == null)
			{
				if (P.Active) AbstractModule<AvatarProfiler>.Instance.ColliderActivation.Start();
				new SeltaVel.Ftd.Avatar.Movement.AvatarColliderGenerator().Run(base.transform.position);
				if (P.Active) AbstractModule<AvatarProfiler>.Instance.ColliderActivation.Finish(-1);
			}
			// Only the local types handle input, interaction, build and control updates each
			// frame; so and co skip all of it.
			if (this.type == enumPlayerType.cc || this.type == enumPlayerType.sc || this.type == enumPlayerType.unnetworked)
			{
				if (P.Active) AbstractModule<AvatarProfiler>.Instance.InputUpdate.Start();
				i_c_cInput.RunUpdate();
				i_c_cItem.RunUpdate();
				if (P.Active) AbstractModule<AvatarProfiler>.Instance.InputUpdate.Finish(-1);
				i_c_cInteract.Observe();
				i_c_cControl.RunSendToHUD();
				i_c_cBuild.RunUpdate();
				i_c_cControl.RunUpdate();
			}
			if (P.Active) AbstractModule<AvatarProfiler>.Instance.CompleteUpdate.Finish(-1);
		}

		private void RunLateUpdate()
		{
			if (this.type == enumPlayerType.cc || this.type == enumPlayerType.sc || this.type == enumPlayerType.unnetworked)
			{
				// The build late update runs for the same local types only.
				i_c_cBuild.RunLateUpdate();
			}
		}

		public void SetupModel(IModelConfig modelSpec)
		{
			// Must come before Setup and before the first update: _model supplies settings to
			// Setup, and the spawned root is kept for RunUpdate's collider check.
			_model = modelSpec;
			_modelTransform = _model.SpawnIn(base.transform);
		}
	}

}
