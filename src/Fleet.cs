/*
 * Groups forces that move and act as one unit on the map. The fleet holds the force list and a
 * flagship, and hands position, rotation, coordinate conversion and speed to a FleetMovement
 * object built in the constructor. Most fleet figures are sums over the forces. Changing the
 * flagship sends every other force a new in-fleet offset so the formation stays around the new
 * flagship. A lazily built blockade record calls back into OnBlockade, which alerts the local
 * player and pulls the fleet out of play. PrepareForDeletion clears the forces, the blockade and
 * the movement before a fleet is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SeltaVel.Core;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Fleets.Blockading;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Modes.Campaign.AreaCapturing;
using SeltaVel.Ftd.Pathfinding;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Rz.Drawing;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.StrategicAi.Storage;
using SeltaVel.StrategicAi.WorkerObjectsAndInterfaces;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable, but movement is NonSerialized, so serialization never restores it. Every position,
/// rotation, lock, speed and coordinate member dereferences movement.
/// </summary>
[Serializable]
public class Fleet : ILocks, IResourceBarUiInstructions, IBattleFleet, IOffscreenBattleFleet, ICommonFleet, IBlockadeFleet, IBlockadingFleet, ICapturerAndDefender
{
	/// <summary>
	/// Shared by every user-facing string built here; each Get or Format call passes a key together
	/// with a default text.
	/// </summary>
	public static ILocFile _locFile;

	/// <summary>
	/// Runs once before the class is first used, so _locFile is set before any instance or static
	/// member reads it.
	/// </summary>
	static Fleet()
	{
		_locFile = Loc.GetFile("Fleets_Fleet");
	}

	/// <summary>
	/// An ID that defines this fleet.
	/// This tells you where we are and what to do to this object.
	/// This is the key for getting this object from the factions's level's store of fleets.
	/// When multiple clients as running in a server-client game the id must be unique across all clients!
	/// </summary>
	public FactionObjectId Id { get; set; }

	/// <summary>
	/// Read through Id, so reassigning Id also changes the faction this fleet reports.
	/// </summary>
	public ObjectId FactionId => Id.FactionId;

	/// <summary>
	/// Resolved from the current position object on every read rather than stored.
	/// </summary>
	public Vector3d UniversalPosition => Get_I_fleetCurrentPosition().GetUniversalPosition();

	/// <summary>
	/// Explicit interface implementation, reachable only through ICapturerAndDefender; it gives the
	/// same value as BoardSection.
	/// </summary>
	MapBoardSection ICapturerAndDefender.MapBoardSection => Get_I_fleetCurrentPosition().GetBoardSection();

	/// <summary>
	/// The flagship may be null, in which case NameStuff receives null instead of a ship name.
	/// </summary>
	public string Name => NameStuff.GetName(flagShip?.Name);

	public FleetNameStuff NameStuff { get; } = new FleetNameStuff();

	public FactionObjectId SpecialFleetId { get; set; }

	/// <summary>
	/// Non-null only for a headquarters fleet; IsHq and the fortress lines of the tooltip depend on
	/// it.
	/// </summary>
	public MapFactionHQ HQ = null;
	public bool IsHq => HQ != null;

	public FactionObjectId FleetId => Id;

	/// <summary>
	/// These four members read through movement on each access and need movement to be non-null.
	/// </summary>
	public Vector3 CurrentPosition => movement.Get_I_fleetCurrentPosition().GetPosition();

	public Quaternion CurrentRotation => movement.Get_I_fleetCurrentPosition().GetRotation();

	public MapBoardSection BoardSection => movement.Get_I_fleetCurrentPosition().GetBoardSection();

	public BoardCoord BoardCoords => movement.Get_I_fleetCurrentPosition().GetBoardSectionCoords();

	[NonSerialized]
	public FleetMovement movement = null;

	public I_fleetOrders Get_I_fleetOrders()
	{
		return this.movement.Get_I_fleetOrders();
	}

	public I_fleetCurrentPosition Get_I_fleetCurrentPosition()
	{
		return this.movement.Get_I_fleetCurrentPosition();
	}

	public Circ Circle { get; private set; } = new Circ();

	public string DescriptionOfObjective { get; set; } = "";

	/// <summary>
	/// Order matters: forces[0] is the fallback flagship in GetFlagship and the replacement
	/// flagship in ForceLeavingFleet.
	/// </summary>
	public List<Force> forces = new List<Force>();
	public Force flagShip = null;//Our flag ship is arbitary.


	//Routines
	public int ForceCount
    {
		get
        { 
			return this.forces.Count;
        }		
	}

	/// <summary>
	/// Gets this fleet in a context that is useful for battles.
	/// </summary>
	public IEnumerable<IBattleForce> BattleForces => this.forces;

	/// <summary>
	/// Gets this fleet in a context that is useful for offscreen battles.
	/// </summary>
	public IEnumerable<IOffscreenBattleForce> OffscreenBattleForces => this.forces;

	/// <summary>
	/// Takes the minimum on each axis separately, so the result can mix coordinates from different
	/// forces. For example, forces at (5,2,9) and (3,7,1) give (3,2,1). With no forces, the
	/// starting vector is returned unchanged.
	/// </summary>
	public Vector3 GetSouthEastMostPoint()
	{
		Vector3 point = new Vector3(1e+09f, 1e+10f, 1e+11f);
		foreach (Force force in forces)
		{
			Vector3 forcePoint = force.GetSouthEastMostPoint();
			point.x = Mathf.Min(point.x, forcePoint.x);
			point.y = Mathf.Min(point.y, forcePoint.y);
			point.z = Mathf.Min(point.z, forcePoint.z);
		}
		return point;
	}

	private IBlockadeInfo _blockadeInfo = null;
	public IBlockadeInfo BlockadeInfo
	{
		get
		{
			// Created on first read with OnBlockade as its callback, so even clearing a blockade
			// creates the record first.
			return _blockadeInfo ?? (_blockadeInfo = new BlockadeInfo(OnBlockade));
		}
	}

	/// <summary>
	/// The order of steps matters: movement must exist before CreateOrdersObject, and the orders
	/// object must exist before the first move order is issued through it.
	/// </summary>
	public Fleet(FactionObjectId Id, Vector3d universalPosition, Quaternion globalRotation)
	{
		//Set it up
		this.Id = Id;

		// Passes this fleet in, so the movement object can call back into it.
		movement = new FleetMovement(this, universalPosition, globalRotation);
		movement.CreateOrdersObject();

		//Stick us there, right now!
		movement.Get_I_fleetOrders().IssueMoveOrder(universalPosition, globalRotation, enumFleetOrderIssueType.single, enumPathfindingRequestPriority.JoinQueue, Mathf.Infinity, new ObjectId(isServer: true)); //making sure the first order the fleet recived is a full movement order.

		//Product the UI 
		EnergyUiInstruction = new ResourceBarUiInstructionFleet(this, enumResourceType.energy);
		MaterialUiInstruction = new ResourceBarUiInstructionFleet(this, enumResourceType.material);
	}

	/// <summary>
	/// Both resource-bar instructions are set once in the constructor, one per resource type, and
	/// each is bound to this fleet.
	/// </summary>
	public IUiInstruction EnergyUiInstruction { get; }

	public IUiInstruction MaterialUiInstruction { get; }

	public bool Visible { get; set; }

	/// <summary>
	/// Timestamps and cached results for the strength getters; the cached values start as zero
	/// metrics.
	/// </summary>
	private GameTime _offensiveCalc = new GameTime();
	private StrengthMetrics _ourOffensiveMetrics = new StrengthMetrics(0, 0);

	private GameTime _defensiveCalc = new GameTime();
	private StrengthMetrics _ourDefensiveMetrics = new StrengthMetrics(0, 0);

	/// <summary>
	/// Called through the callback handed to BlockadeInfo. It does nothing while a battle is
	/// active. Otherwise it plays blockade music and shows a popup, but only for the local player's
	/// own fleet. It then pulls every pullable force of the fleet, whichever faction owns it.
	/// </summary>
	public void OnBlockade(string blockadedBy, ObjectId factionId)
	{
		// A call from the wrong thread is only logged; the method still runs to the end.
		if (!Aux.IsMainThread)
		{
			AdvLogger.LogError("OnBlockade should be called from a main thread, not a background thread");
		}

		if (!BattleOrchestrator.Active)
		{
			//We have been blockaded
			if (FactionId == GAME_STATE.MyTeam)
			{
				// Appends a blockade tag to the blockading faction's song tags, so the music
				// follows the attacker's faction rather than this fleet's.
				MusicRequest request = new MusicRequest(Extensions.FactionSpec(factionId).SongHashTags + " #blockade[10]");
				AdvMusicPlayer.GetSingleton().TriggerSpecial(request, "Fleet blockaded");
				if (!BattleOrchestrator.Active)
				{
					GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_FleetBlockaded", "Fleet blockaded!"),
						_locFile.Format("Popup_FleetBlockaded_Tip", "Would you like to view this fleet (<color=cyan>{0}</color>) on the map and consider starting a battle with your enemies(<color=red>{1}</color>) ?", Name, blockadedBy),
						b =>
						{
							// Only a true answer acts. It leaves build mode, opens the map,
							// centres the camera on the fleet and selects it.
							if (b)
							{
								if (!cBuild.GetSingleton().IsInactive())
								{
									cBuild.GetSingleton().ForceStopBuild();
								}

								if (!WorldMap.Instance.MenuActive)
								{
									WorldMap.Instance.ActivateGui(GuiActivateType.Force);
								}
								MapCameraControl.Instance.CentreOnGameWorldPosition(CurrentPosition);
								FFSelection.data.AddToSelectedFleets(this, AdditionType.Completely);
								// Caps game speed at 1: a faster setting drops to 1, and a slower
								// one is kept.
								GameSpeedManager.Instance.gameSpeedFactor = Mathf.Min(GameSpeedManager.Instance.gameSpeedFactor, 1);
							}
						}
						,
						"Yes",
						"No"
					));
				}
			}

			// Runs after the popup has been queued, not after the player answers, so forces are
			// pulled even if the player declines.
			PullFleet();
		}
	}

	/// <summary>
	/// Unlike the flagShip field, this falls back to the first force when no flagship is set. It
	/// returns null only for an empty fleet.
	/// </summary>
	public Force GetFlagship()
	{
		if (ForceCount > 0) return flagShip ?? forces[0];
		return null;
	}

	public bool HasFlagship => this.flagShip != null;

	public bool Deleted { get; set; }

	/// <summary>
	/// True when the faction's controller is None. It is also true when the faction instance can't
	/// be resolved, because that case defaults to None.
	/// </summary>
	public bool IsAPlayerTeam => (Id.FactionId.FactionInst()?.eController ?? FactionController.None) == FactionController.None;

	/// <summary>
	/// All is true on an empty list, so a fleet with no forces also counts as a dead blueprint
	/// fleet.
	/// </summary>
	public bool IsDeadBlueprintFleet()
	{
		return forces.All(b => b.State == enumForceState.Blueprint);
	}

	public bool IsMovementStoppedDueToBlockade()
	{
		return BlockadeInfo.IsBlockaded;
	}

	//---------------------------------------------------------
	//Wipe a fleet and any of its known contents
	public void PrepareForDeletion()
	{
		// Deleted is set first so readers can see the fleet is going while its forces, blockade
		// and movement are cleared.
		Deleted = true;

		this.forces.Clear();
		this.BlockadeInfo.RemoveBlockade();
		movement.CleanUp();
	}

	/// <summary>
	/// Counts fleets reclaimed by the garbage collector in the static Collected counter.
	/// </summary>
	~Fleet()
	{
		Collected++;
	}
	public static int Collected = 0;

	//--------------------------------
	//Adding and removing from the fleet
	public void ClientAndServerSetForceInFleetAndMakeFlagship(Force force)
    {
		// Unlike AddForce, this has no null or duplicate check. It also writes flagShip directly
		// instead of calling SetFlagship, so no formation orders or flagship sync are sent.
		forces.Add(force);
		force.AddToFleet(this);
		flagShip = force;
	}
	/// <summary>
	/// Null and duplicate forces are logged and ignored. Only a non-client picks the flagship:
	/// ifempty sets it only when none exists, always replaces it, and any other choice leaves it as
	/// it is.
	/// </summary>
	public void AddForce(Force force, enumFlagshipCreationChoice flagshipChoice)
    {
		if (force == null)
		{
			AdvLogger.LogError("Why are we adding a null force to fleet \"" + Name + "\"?");
		}
		else
		{
			if (forces.Contains(force))
			{
				AdvLogger.LogError("Force " + force.Name + " already in fleet " + Name + ".");
			}
			else
			{
				forces.Add(force);
				force.AddToFleet(this);

				if (!Net.IsClient)
				{
					//Add this to the flag ship
					if (flagshipChoice == enumFlagshipCreationChoice.ifempty)
					{
						if (!HasFlagship)
						{
							SetFlagship(force);
						}
					}
					else if (flagshipChoice == enumFlagshipCreationChoice.always)
					{
						SetFlagship(force);
					}
				}
			}
		}
		
	}

	public void ForceLeavingFleet(Force f)
	{
		// Captured before removal, since the force is no longer in the list afterwards.
		bool isFlagship = flagShip == f;

		if (forces.Contains(f))
		{
			forces.Remove(f);
		}
		else
		{
			AdvLogger.LogInfo("Force not in fleet to begin with", LogOptions.IncludeStackTrace);
		}

		//If we were the ship lets get a new ship
		if (isFlagship)
		{
			flagShip = null;
			// flagShip was cleared on the line above so SetFlagship's inequality check passes. An
			// emptied fleet keeps a null flagship.
			if (ForceCount > 0) SetFlagship(forces[0]);
		}
	}

	public void SetFlagship(Force force)
	{
		// Skips all orders and sync when the force is already the flagship.
		if (force != flagShip)
		{
			this._ChangeFlagshipForcesMaintainRelativePosition(force);
		}
	}

	/// <summary>
	/// This should be called when we connect to the fleet. The calls to this should be splayed roughly 15 seconds
	/// apart to minimize pressure on the orders bandwidth
	/// </summary>
	public void _ChangeFlagshipForcesMaintainRelativePosition(Force force)
	{
		//Update all the positions based on the new ship
		foreach (Force s in forces)
		{
			// Each non-structure force is ordered to its ideal position minus the new flagship's
			// ideal position, which re-centres the formation on the new flagship. For example,
			// (10,0,0) with a flagship at (4,0,0) becomes offset (6,0,0).
			if (s != force && s.GetConstructableType() != enumConstructableTypes.structure)
            {
				AIWaypointControl.Instance.IssueForcePositionAndRotationInFleetOrder(s, s.IdealPositionInFleet - force.IdealPositionInFleet, s.RotationInFleet);
			}	
		}

		//Set the new flagship and notify
		FleetForceChangeSync.Instance.SetFlagship(this, force);

		// Runs after the sync so the new flagship, unless it is a structure, is ordered to the
		// origin of the fleet frame with no rotation.
		if (force.GetConstructableType() != enumConstructableTypes.structure)
		{
			AIWaypointControl.Instance.IssueForcePositionAndRotationInFleetOrder(force, Vector3.zero, Quaternion.identity); //tell new flagship to be at zero position
		}
	}

	//Functions from the movement that we like
	//--------------------------------
	public Vector3 GlobalToLocal(Vector3 global)
	{
		// This and the conversion, speed and lock members below all delegate to movement, which
		// defines the fleet's local frame.
		return movement.GlobalToLocal(global);
	}

	public Vector3 LocalToGlobal(Vector3 local)
	{
		return movement.LocalToGlobal(local);
	}

	public Quaternion GlobalRotationToLocalRotation(Quaternion global)
	{
		return movement.GlobalRotationToLocalRotation(global);
	}

	public Quaternion LocalRotationToGlobalRotation(Quaternion local)
	{
		return movement.LocalRotationToGlobalRotation(local);
	}

	public float GetTopSpeed()
	{
		return movement.GetTopSpeed();
	}

	public bool IsStratAiControlled { get; set; }

	public float MaximumAltitude => this.movement.MaxAltitude;

	public bool GroundLocked => movement.GroundLocked;
    public bool LandLocked => movement.LandLocked;

    public bool WaterLocked => movement.WaterLocked;

    /// <summary>
    /// False without a flagship, because the null-conditional yields null and null never equals
    /// InPlay.
    /// </summary>
    public bool FlagshipInPlay()
	{
		return flagShip?.State == enumForceState.InPlay;
	}

	public void RunPositionFixedUpdate()
	{
		movement.RunPositionFixedUpdate();
	}

	/// <summary>
	/// Only posts an info message. That happens server-side, for a faction whose controller is
	/// None, in any campaign, when the fleet is at least 2 board sections from the closest camera
	/// and at least one force is in play.
	/// </summary>
	public void PullIfTooFarFromCamera()
	{
		if (!Net.IsClient)
		{
			if (Id.FactionId.FactionInst().eController == FactionController.None)
			{
				if (movement.boardSectionDistanceFromClosestCamera >= 2f)
				{
					if (InstanceSpecification.i.Header.IsAnyCampaign)
					{
						if (IsAnyForceInPlay())
						{
							InfoStore.Add(_locFile.Get("Info_InPlayForcesHugeDistances", "You have in play forces huge distances from your camera- consider pulling them out of play"));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// requestType is not consulted; a blockade is the only thing that stops movement here.
	/// </summary>
	public bool MovementAllowed(enumFleetMovementType requestType)
	{
		if (this.IsMovementStoppedDueToBlockade())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A false result means the fleet has nothing left: it is empty, or it is an AI_General fleet
	/// whose forces are all blueprints.
	/// </summary>
	public bool CheckEverythingIsOK()
	{
		if (ForceCount == 0)
		{
			//I am empty right now. Yikes!
			return false; //gone!
		}

		// The empty case has already returned, so the blueprint test here always runs on at least
		// one force.
		if (IsDeadBlueprintFleet() && FactionId.FactionInst().eController == FactionController.AI_General)
		{
			//I am just dead or have blueprints 
			AdvLogger.LogInfo(String.Format("AI fleet {0} is a dead blueprint fleet- wiping", Name));
			return false;
		}

		return true;
	}

	public string GetNameWithStatus()
	{
		// Bold name, then the force count in italics; for example, three forces give "[+3]" after
		// the name.
		string ret = String.Format(@"<b>{0}</b> <i>[+{1}]</i>", Name, ForceCount);

		if (BlockadeInfo.IsBlockaded)
		{
			ret += _locFile.Get("String_Blockaded", " <color=red>[blockaded]</color>");
		}

		return ret;
	}

	/// <summary>
	/// Returns null when there is no AI project or worker store. It returns the current job when a
	/// worker is registered under this fleet's object id, and otherwise the boxed value false, so
	/// callers see three different kinds of result.
	/// </summary>
	public object GetJob()
	{
		AllWorkerStore workers = GameProgression.Instance.AiProject?.ExecutionManager?.AllWorkers;

		if (workers == null)
		{
			return null;
		}

		if (workers.GetWorker(Id.ObjectId, out var worker))
		{
			return worker.CurrentJob;
		}

		return false;
	}

	//Information
	public int GetForceCountInPlay()
	{
		// Counts only InPlay forces; GetForceCountOutOfPlay counts only OutOfPlay, so forces in
		// other states, such as blueprints, appear in neither.
		int Ret = 0;
		foreach (Force f in this.forces)
		{
			if (f.State == enumForceState.InPlay) Ret++;
		}
		return Ret;
	}

	public int GetForceCountOutOfPlay()
	{
		int Ret = 0;
		foreach (Force f in this.forces)
		{
			if (f.State == enumForceState.OutOfPlay) Ret++;
		}
		return Ret;
	}

	public bool AreForcesInBattle()
	{
		return forces.Any(f => f.BattleInfo.IncludedInBattle);
	}

	public bool DisplayedOnMapDueToBattle()
	{
		return forces.Any(t => t.BattleInfo.VisibleOnMap());
	}

	/// <summary>
	/// Each force is checked and played on its own, so a fleet can end up partly in play. Pulling
	/// works the same way.
	/// </summary>
	public void PlayFleet()
	{
		foreach (Force f in forces)
		{
			if (ForceManager.Instance.CanIPlayForce(f) == enumForcePlayPermission.OK)
			{
				ForcePlayingAndPulling.PlayForce(f, PlayPullRequestSource.Player);
			}
		}
	}

	public void PullFleet()
	{
		foreach (Force f in forces)
		{
			if (ForceManager.Instance.CanIPullForce(f) == enumForcePullPermission.OK)
			{
				ForcePlayingAndPulling.PullForce(f, PlayPullRequestSource.Player);
			}
		}
	}

	/// <summary>
	/// Only OutOfPlay breaks this, so blueprint forces don't. An empty fleet is reported as both
	/// wholly in play and wholly out of play.
	/// </summary>
	public bool IsWholeFleetInPlay()
	{
		foreach (Force f in forces)
		{
			if (f.State == enumForceState.OutOfPlay) return false;
		}
		return true;
	}

	public bool IsAnyForceInPlay()
	{
		foreach (Force f in forces)
		{
			if (f.State == enumForceState.InPlay) return true;
		}
		return false;
	}

	public bool IsWholeFleetOutOfPlay()
	{
		foreach (Force f in forces)
		{
			if (f.State == enumForceState.InPlay) return false;
		}
		return true;
	}

	/// <summary>
	/// Stops at the first force the ForceManager would allow; the pull version below mirrors it.
	/// </summary>
	public bool CanAnyFleetBePlayed()
	{
		foreach (Force force in forces)
		{
			if (ForceManager.Instance.CanIPlayForce(force) == enumForcePlayPermission.OK)
			{
				return true;
			}
		}
		return false;
	}

	public bool CanAnyFleetBePulled()
	{
		foreach (Force force in forces)
		{
			if (ForceManager.Instance.CanIPullForce(force) == enumForcePullPermission.OK)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Without a flagship the fleet's current position is returned, and gp is ignored; the vertical
	/// variant does the same.
	/// </summary>
	public Vector3 Flagship_GlobalIntoLocal_Limit_ReturnToGlobal(Vector3 gp)
	{
		if (flagShip != null)
		{
			return flagShip.GlobalIntoLocal_Limit_ReturnToGlobal(gp);
		}

		return Get_I_fleetCurrentPosition().GetPosition();
	}

	public Vector3 Flagship_GlobalIntoLocal_LimitVertical_ReturnToGlobal(Vector3 gp)
	{
		if (flagShip != null)
		{
			return flagShip.GlobalIntoLocal_LimitVertical_ReturnToGlobal(gp);
		}

		return Get_I_fleetCurrentPosition().GetPosition();
	}

	/// <summary>
	/// Falls back to the fleet's own position when there is no flagship.
	/// </summary>
	public Vector3 Flagship_Position()
	{
		if (flagShip != null)
		{
			return flagShip.GetGamePositionOfForce();
		}
		return CurrentPosition;
	}

	/// <summary>
	/// Returns Infinity when no force is in play, so callers comparing against a range see "out of
	/// range".
	/// </summary>
	public float GetMinimumInPlayForceDistanceFromThisPoint(Vector3 gp)
	{
		float f = Mathf.Infinity; //start far away from where we want to go

		foreach (Force force in forces)
		{
			if (force.State == enumForceState.InPlay)
			{
				float returndistance = (gp - force.GetGamePositionOfForce()).magnitude;
				f = Mathf.Min(returndistance, f);
			}
		}

		return f;
	}

	/// <summary>
	/// Same Infinity result when nothing is in play, measured to the nearest player instead of a
	/// point.
	/// </summary>
	public float GetMinimumInPlayForceDistanceFromAnyPlayer()
	{
		float f = Mathf.Infinity; //start far away from where we want to go

		foreach (Force force in forces)
		{
			if (force.State == enumForceState.InPlay)
			{
				float returndistance = StaticPlayers.GetMinimumDistanceFromAllPlayers(force.GetGamePositionOfForce());
				f = Mathf.Min(returndistance, f);
			}
		}

		return f;
	}

	/// <summary>
	/// Sums AliveVolume over every force whatever its state; the in-play version below skips forces
	/// not in play.
	/// </summary>
	public float CalculateForcePoints()
	{
		float f = 0;
		foreach (Force force in forces)
		{
			f += force.ZENLELIX.AliveVolume;
		}
		return f;
	}

	public float CalculateInPlayForcePoints()
	{
		float f = 0;
		foreach (Force force in forces)
		{
			if (force.State == enumForceState.InPlay) f += force.ZENLELIX.AliveVolume;
		}
		return f;
	}

	/// <summary>
	/// An id that doesn't resolve to a special fleet leaves both SpecialFleetId and the custom name
	/// unchanged.
	/// </summary>
	public void SetSpecialFleet(FactionObjectId specialFleetId)
	{
		var specialFleet = WorldSpecificationFactionSpecialFleets.GetSpecialFleetOfFaction(specialFleetId);
		if (specialFleet != null)
		{
			SpecialFleetId = specialFleetId;
			NameStuff.SetCustomName(specialFleet.Name.ToString());
		}
	}

	public bool IsSpecial => SpecialFleetId != null;

	public WorldSpecificationSpecialFleet GetSpecialFleet()
	{
		if (IsSpecial)
		{
			return WorldSpecificationFactionSpecialFleets.GetSpecialFleetOfFaction(SpecialFleetId);
		}
		return null;
	}

	public bool HasStructuresOrFortresses()
	{
		foreach (Force f in forces)
		{
			enumConstructableTypes resultType = f.GetConstructableType();
			if (resultType == enumConstructableTypes.fortress || resultType == enumConstructableTypes.structure) return true;
		}
		return false;
	}

	public enumFleetType GetFleetType()
	{
		enumFleetType result = enumFleetType.unknown;

		// A non-blueprint structure makes the whole fleet stationary even if mobile forces are
		// present. Otherwise any force makes it moving, including a blueprint structure, and an
		// empty fleet stays unknown.
		if (forces.Any(f => f.GetConstructableType() == enumConstructableTypes.structure && f.State != enumForceState.Blueprint))
		{
			result = enumFleetType.stationary;
		}
		else if (this.forces.Count > 0)
		{
			result = enumFleetType.moving;
		}

		return result;
	}

	public string ParseResourceLevelsForDisplay()
	{
		return GameConstants.ParseResourceLevelsForDisplay(forces.Sum(t => (t.ZENLELIX.Material)), forces.Sum(t => (t.ZENLELIX.Energy)));
	}

	/// <summary>
	/// Own fleets show the name and home-faction fortress notes. Other fleets add the faction name
	/// and relationship. The text is then followed by speed, objective, the force list and a debug
	/// id. Resource bars appear only for own fleets or when the profile option shows enemy bars;
	/// otherwise resource levels are appended as plain text.
	/// </summary>
	public ProTip GetToolTip()
	{
		StringBuilder mainTip = new StringBuilder(); //Main bit
		if (FactionId == GAME_STATE.MyTeam)
		{
			mainTip.Append(GetNameWithStatus()).AppendLine();
			if (IsHq)
			{
				mainTip.Append(_locFile.Get("String_ProduceFleets", "<color=cyan>The Fortress will produce fleets for you.</color>")).AppendLine();
				mainTip.Append(_locFile.Format("String_FortressMaterials", " -Fortress materials: {0}", flagShip.ZENLELIX.Material.R2())).AppendLine();
				// Terrain altitude above zero at the fleet's universal position counts as land.
				if (StaticTerrainAltitude.AltitudeForUniversalPosition(Get_I_fleetCurrentPosition().GetUniversalPosition()) > 0)
				{
					mainTip.Append(_locFile.Get("String_ThisFortressIsLandLocked", " -<i>This fortress is land locked and cannot produce water units</i>")).AppendLine();
				}
				else
				{
					mainTip.Append(_locFile.Get("String_ThisFortressIsWaterLocked", " -<i>This fortress is water locked and cannot produce land units</i>")).AppendLine();
				}
				mainTip.AppendLine();
			}
		}
		else
		{
			mainTip.AppendFormat("{0} ({1})", GetNameWithStatus(), Extensions.FactionSpec(FactionId).NameWithColorTags()).AppendLine();
			mainTip.Append(_locFile.Format("String_Relationship", "Relationship with {0} is {1}", Extensions.FactionSpec(FactionId).Name, InstanceSpecification.i.Factions.Relationships.GetRelationshipString(GAME_STATE.MyTeam, FactionId))).AppendLine();
			if (IsHq)
			{
				mainTip.Append(_locFile.Get("String_BaseOfAllOf", "<color=cyan>The Fortress is the base of all of the faction's power. It is from here that the fleets are produced.</color>")).AppendLine();
				mainTip.Append(_locFile.Format("String_FortressMaterials", " -Fortress materials: {0}", flagShip.ZENLELIX.Material.R2())).AppendLine();
				if (StaticTerrainAltitude.AltitudeForUniversalPosition(Get_I_fleetCurrentPosition().GetUniversalPosition()) > 0)
				{
					mainTip.Append(_locFile.Get("String_ThisFortressIsLandLocked", " -<i>This fortress is land locked and cannot produce water units</i>")).AppendLine();
				}
				else
				{
					mainTip.Append(_locFile.Get("String_ThisFortressIsWaterLocked", " -<i>This fortress is water locked and cannot produce land units</i>")).AppendLine();
				}
			}
			mainTip.AppendLine();
		}

		// Altitude is shown only when the fleet isn't ground locked.
		if (GetFleetType() == enumFleetType.moving)
		{
			if (GroundLocked)
			{
				mainTip.Append(_locFile.Format("String_Speed"," -Speed: <b>{0}</b>m/s", GetTopSpeed().R0())).AppendLine();
			}
			else
			{
				mainTip.Append(_locFile.Format("String_Speed", " -Speed: <b>{0}</b>m/s", GetTopSpeed().R0())).AppendLine();
				mainTip.Append(_locFile.Format("String_Altitude", " -Altitude: <b>{0}</b> of {1}m", CurrentPosition.y.R0(), MaximumAltitude.R0())).AppendLine();
			}


			mainTip.AppendLine();
		}

		if (!string.IsNullOrEmpty(DescriptionOfObjective))
		{
			mainTip.AppendLine(DescriptionOfObjective);
		}

		if (ForceCount > 1)
		{
			mainTip.Append(_locFile.Get("String_ContainsTheFollowingForces", "Contains the following forces:")).AppendLine();
			foreach (Force f in forces)
			{
				mainTip.AppendFormat(" -<i>{0}</i>", f.GetNameWithStatusColored()).AppendLine();
			}
		}

		if (Debug.isDebugBuild)
		{
			mainTip.AppendLine(_locFile.Format("String_Id", "ID {0}", Id.ObjectId.Id));
		}

		var proTip = new ProTip();

		if (FactionId == GAME_STATE.MyTeam || ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ShowResourcesBarsForEnemies)
		{
			int wide = (int)new ScaledSizing(350, Dimension.Width).Pixels;
			int heigth = (int)new ScaledSizing(180, Dimension.Width).Pixels;
			proTip.Add(new ProTipSegment_TextAdjustable(wide, mainTip.ToString()), Position.BelowPrevious);
			// Bars are added only when total capacity is positive, which keeps Bar's
			// number/maximum ratio defined.
			if (forces.Sum(t => t.ZENLELIX.MaterialCapacity) > 0)
			{
				proTip.Add(Bar(heigth, forces.Sum(t => t.ZENLELIX.Material), forces.Sum(t => t.ZENLELIX.MaterialCapacity), _locFile.Get("String_MaterialOf", "Material {0} of {1}"), enumResourceType.material.GetColor()), Position.BelowPrevious);
			}
			if (forces.Sum(t => t.ZENLELIX.EnergyCapacity) > 0)
			{
				proTip.Add(Bar(heigth, forces.Sum(t => t.ZENLELIX.Energy), forces.Sum(t => t.ZENLELIX.EnergyCapacity), _locFile.Get("Tip_EnergyOf", "Energy {0} of {1}"), enumResourceType.energy.GetColor()), Position.BelowPrevious);
			}
		}
		else
		{
			mainTip.Append(ParseResourceLevelsForDisplay());
			int wide = (int)new ScaledSizing(350, Dimension.Width).Pixels;
			proTip.Add(new ProTipSegment_TextAdjustable(wide, mainTip.ToString()), Position.BelowPrevious);
		}

		return proTip;
	}

	/// <param name="stringFormat">Must be something like "Material {0} of {1}"</param>
	private ProTipSegment_BarWithTextOnIt Bar(int width, float number, float maximum, string stringFormat, Color color)
	{
		// The bar fills number/maximum, so 250 of 1000 fills a quarter. Both values are rounded to
		// whole numbers and passed through ToLargeReadable before being placed in the format
		// string.
		var ret = (new ProTipSegment_BarWithTextOnIt(width,
			string.Format(stringFormat, Rounding.R0(number).ToLargeReadable(), Rounding.R0(maximum).ToLargeReadable()),
			number / maximum, true));
		ret.FilledTint = color;
		ret.FilledTextTint = Color.black;
		return ret;
	}

	/// <summary>
	/// Recomputes only once Since on the timer exceeds 5, resetting the timer first; between
	/// refreshes callers get the cached metrics.
	/// </summary>
	public StrengthMetrics GetOffensiveStrengthMetrics()
	{
		if (_offensiveCalc.Since > 5)
		{
			_offensiveCalc.Now();
			StrengthTypeEvaluation.GetFleetOffensiveStrength(this, out _ourOffensiveMetrics);
		}

		return _ourOffensiveMetrics;
	}

	public StrengthMetrics GetDefensiveStrengthMetrics()
	{
		if (_defensiveCalc.Since > 5)
		{
			_defensiveCalc.Now();
			StrengthTypeEvaluation.GetFleetDefensiveStrength(this, out _ourDefensiveMetrics);
		}

		return _ourDefensiveMetrics;
	}

	/// <summary>
	/// With assumePristineWherePossible, a force that has a design reference adds the design's
	/// capacity. Forces without one, and all forces when the flag is false, add their damaged
	/// capacity.
	/// </summary>
	public float GetHarvestingCapacityWithDamage(bool assumePristineWherePossible)
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			if (assumePristineWherePossible)
			{
				var design = force.GetDesignReference();
				if (design != null)
				{
					ret += design.ZENLELIX.HarvestingCapacity;
					continue;
				}
			}

			ret += force.ZENLELIX.HarvestingCapacityWithDamage;
		}
		return ret;
	}

	public float GetRepairingCapacityWithDamage()
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			ret += force.ZENLELIX.RepairOtherWithDamage;
		}
		return ret;
	}

	public float GetMaterial()
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			ret += force.ZENLELIX.Material;
		}
		return ret;
	}

	public float GetEnergy()
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			ret += force.ZENLELIX.Energy;
		}
		return ret;
	}

	public float GetResourceAmount(enumResourceType resourceType)
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			ret += force.ZENLELIX.GetResourceAmount(resourceType);
		}
		return ret;
	}

	/// <summary>
	/// With onlyCountPositive, each force's negative spare counts as zero; spares of 30 and -10 sum
	/// to 20 normally and to 30 when clamped.
	/// </summary>
	public float GetSpareResourceAmount(enumResourceType resourceType, bool onlyCountPositive = false)
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			if (onlyCountPositive)
			{
				ret += Math.Max(0, force.ZENLELIX.GetSpareResource(resourceType));
			}
			else
			{
				ret += force.ZENLELIX.GetSpareResource(resourceType);
			}
		}
		return ret;
	}

	/// <summary>
	/// Each force adds its damaged capacity times a 0-to-1 procurement fraction; for example, a
	/// capacity of 200 at 0.25 adds 50.
	/// </summary>
	public float GetResourceProcurementAmount(enumResourceType resourceType)
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			ret += force.ZENLELIX.GetCapacityWithDamage(resourceType) * force.ZENLELIX.GetResourceProcurement0to1(resourceType);
		}
		return ret;
	}

	public float GetResourceCapacity(enumResourceType resourceType)
	{
		float ret = 0;
		foreach (Force force in forces)
		{
			ret += force.ZENLELIX.GetCapacityWithDamage(resourceType);
		}
		return ret;
	}

	public float GetResourceCapacityAboveProcurement(enumResourceType resourceType)
	{
		return GetResourceCapacity(resourceType) - GetResourceProcurementAmount(resourceType);
	}

	/// <summary>
	/// Takes resources in proportion to each force's positive spare. With spares of 60 and 40 and
	/// an amount of 50, mult is 0.5, so 30 and 20 are taken.
	/// </summary>
	public void RemoveResource(float amount, enumResourceType resourceType)
	{
		float totalSpare = GetSpareResourceAmount(resourceType, true);
		float mult = amount / totalSpare;
		// mult above 1 means the spare can't cover the amount, so the else branch drains all spare
		// first.
		if (mult <= 1)
		{
			foreach (Force force in forces)
			{
				float r = force.ZENLELIX.GetSpareResource(resourceType);

				if (r > 0)
					force.GetResourceStore().GetResourceObject(resourceType).TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(r * mult);
			}
		}
		else //We don't have enough spare
		{
			foreach (Force force in forces)
			{
				float r = force.ZENLELIX.GetSpareResource(resourceType);

				if (r > 0)
					force.GetResourceStore().GetResourceObject(resourceType).TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(r);
			}

			// What is still owed after every positive spare was taken.
			amount -= totalSpare;

			float totalWithProc = GetResourceAmount(resourceType);

			// Capped at 1, so no force is asked for more than it holds. For example, 300 still
			// owed against 200 held takes all 200.
			float multProc = Math.Min(1, amount / totalWithProc);
			foreach (Force force in forces)
			{
				float r = force.ZENLELIX.GetResourceAmount(resourceType);
				force.GetResourceStore().GetResourceObject(resourceType).TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(r * multProc);
			}
		}
	}

	/// <summary>
	/// First fills each force, in list order, up to its procurement amount, and returns once the
	/// amount is used up. Any remainder is then spread over the forces' free capacity.
	/// </summary>
	public void AddResources(float amount, enumResourceType resourceType)
	{
		foreach (Force force in forces)
		{
			if (amount <= 0) return;

			// How far this force is below its procurement amount; forces at or above it are
			// skipped in this first pass.
			float limitForPorcurement = force.ZENLELIX.GetResourceProcurementAmount(resourceType) - force.ZENLELIX.GetResourceAmount(resourceType);
			if (limitForPorcurement > 0)
			{
				IResourcePacket packet = (force.GetResourceStore().GetResourceObject(resourceType));
				if (limitForPorcurement >= amount)
				{
					packet.Give(amount);
					return;
				}
				else
				{
					packet.Give(limitForPorcurement);
					amount -= limitForPorcurement;
				}
			}
		}

		// Free capacity across the fleet: damaged capacity minus what is held.
		float totalRemainingWithProc = GetResourceCapacity(resourceType) - GetResourceAmount(resourceType);

		// Each force is offered the same fraction of its free room, capped at filling it. For
		// example, 50 over 200 free gives a quarter of each force's room.
		float multProc = Math.Min(1, amount / totalRemainingWithProc);
		foreach (Force force in forces)
		{
			if (amount <= 0)
			{
				break;
			}

			float rem = force.ZENLELIX.GetCapacityWithDamage(resourceType) - force.ZENLELIX.GetResourceAmount(resourceType);
			IResourcePacket ret = force.GetResourceStore().GetResourceObject(resourceType);
			// amount drops by the share offered, minus whatever value Give returns for that share.
			amount += ret.Give(rem * multProc);
			amount -= (rem * multProc);
		}
	}

	/// <summary>
	/// For each force, the material cost with IncludeSubObjects minus the cost with AliveSub; 1000
	/// and 750 give 250.
	/// </summary>
	public double CalculateDamageCost()
	{
		double cost = 0;

		foreach (Force force in forces)
		{
			cost += force.Source.GetResourceCost(ValueQueryType.IncludeSubObjects).Material -
				force.Source.GetResourceCost(ValueQueryType.AliveSub).Material;
		}

		return cost;
	}

	public double CalculateMaterialCost()
	{
		double cost = 0;

		foreach (Force force in forces)
		{
			cost += force.Source.GetResourceCost(ValueQueryType.IncludeSubObjects).Material;
		}

		return cost;
	}

	/// <summary>
	/// Starts from nine usage flags and intersects them with each force's design objectives, so a
	/// use survives only if every force with a faction design allows it.
	/// </summary>
	public CampaignObjectiveUsage GetCampaignObjectiveUsage()
	{
		var usage = CampaignObjectiveUsage.DesireAnnexEscort | CampaignObjectiveUsage.AidAnnexEscort |
					CampaignObjectiveUsage.AttackAnnexEscort | CampaignObjectiveUsage.DefendHq |
					CampaignObjectiveUsage.DefendRefinery | CampaignObjectiveUsage.Explore |
					CampaignObjectiveUsage.GatherResources | CampaignObjectiveUsage.Ruin | CampaignObjectiveUsage.BuyOffenceAssist;

		// Forces without a source or design don't narrow the set, and an empty fleet keeps all
		// nine flags.
		foreach (Force force in this.forces)
		{
			var f = force.Source?.GetFactionDesign();
			if (f != null)
				usage = usage & f.CampaignObjectives;
		}

		return usage;
	}

	/// <summary>
	/// Asks the board section under the fleet whether this faction may build there.
	/// </summary>
	public bool CanIBuildBlocks()
	{
		MapBoardSection mapBoardSection = Get_I_fleetCurrentPosition().GetBoardSection();
		if (mapBoardSection != null)
		{
			return mapBoardSection.CanBuildBlocks(this.FactionId);
		}

		// Well, we don't know - and we can't go to the section to care - so we default to true
		return true;
	}
}
