/*
 * Keeps one lazily created registry of Force objects and routes their creation, per-frame updates,
 * play/pull permission checks and deletion through it. The factory methods build a force, attach
 * it to a fleet where needed and append it to the shared forces list, and they refuse to run off
 * the main thread. A pre-update event handler deletes any force whose own check fails, then runs
 * fleet deletion logic. UpdateEveryFrame drives marker, bounding box, rehoming and drone updates
 * over the same list. A scene change flags every force as deleted and empties the list, and
 * teardown also drops the singleton so that the next Instance access builds a fresh manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Intersections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Fleets;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.Core.Returns.Positions;

public class ForceManager
{
	private static ForceManager _instance = null;

	/// <summary>
	/// Shared, publicly writable list. Index order matters for GetForce and for the round-robin
	/// rehoming cursor.
	/// </summary>
	public List<Force> forces = new List<Force>();

	/// <summary>
	/// Round-robin cursor for RehomeOverlappingForces, which examines one force per call. It wraps
	/// to zero when it reaches or passes Count, which also covers the list having shrunk since the
	/// last call.
	/// </summary>
	private int _lastRehome = 0;

	/// <summary>
	/// Building the instance on first access is also what registers the manager with the teardown,
	/// scene change and pre-update events in the constructor.
	/// </summary>
	public static ForceManager Instance
	{
		get
		{
			if (ForceManager._instance == null)
			{
				ForceManager._instance = new ForceManager();
			}
			return ForceManager._instance;
		}
	}

	/// <summary>
	/// Private, so the only instance comes through Instance. Teardown is registered for the Clearup
	/// phase, Reset runs on scene change, and the deletion pass runs on every pre-pre-update.
	/// </summary>
	private ForceManager()
	{
		TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Clearup, new Action(this.TearDown));
		GameEvents.SceneChange.RegWithEvent(new Action(this.Reset), false);
		GameEvents.PrePreUpdateEvent.RegWithEvent(new Action<ITimeStep>(this.UpdateEveryFrameMainThreadDeletionLogic));
	}

	private void TearDown()
	{
		this.Reset();
		ForceManager._instance = null;
		// Fresh delegates still unregister the constructor's handlers, because delegate equality
		// compares the target and the method.
		GameEvents.SceneChange.UnregWithEvent(new Action(this.Reset));
		GameEvents.PrePreUpdateEvent.UnregWithEvent(new Action<ITimeStep>(this.UpdateEveryFrameMainThreadDeletionLogic));
		Aux.CallGc();
		Force.Collected = 0;
	}

	/// <summary>
	/// Only flags forces as deleted and drops them. Unlike ClearAll it neither calls
	/// PrepareForDeletion nor goes through DeleteForce, so no deletion is synched to clients.
	/// </summary>
	private void Reset()
	{
		this.forces.ForEach(f => f.Deleted = true);
		this.forces.Clear();
	}

	private void ClearAll()
	{
		foreach (Force force in this.forces)
			force.PrepareForDeletion(false);
		this.forces.Clear();
	}

	/// <summary>
	/// Every factory here follows the same pattern: it works only on the main thread and otherwise
	/// logs and returns null, so callers must handle a null result.
	/// </summary>
	public Force PrepareForceForConstructSpawn(ObjectId team, enumConstructableTypes type)
	{
		if (Aux.IsMainThread)
		{
			Force force = Force.CreateForConstructSpawn(team, type);
			this.forces.Add(force);
			return force;
		}
		AdvLogger.LogError("Should not be creating forces in a background thread", LogOptions.WriteToServerConsole);
		return null;
	}

	/// <summary>
	/// The copy joins the source force's fleet but never becomes its flagship. It takes the given
	/// in-fleet position with the source's rotation, and is then registered and made visible.
	/// </summary>
	public Force DuplicateForceToDeadBlueprint(Force f, ObjectId newId, Vector3 positionInFleet)
	{
		if (Aux.IsMainThread)
		{
			Force forceDuplicate = Force.DuplicateForce(f, newId);
			f.Fleet.AddForce(forceDuplicate, enumFlagshipCreationChoice.never);
			forceDuplicate.SetIdealPositionAndRotationInFleet(positionInFleet, f.RotationInFleet);
			this.forces.Add(forceDuplicate);
			forceDuplicate.Visible = true;
			return forceDuplicate;
		}
		AdvLogger.LogError("Should not be duplicating forces in a background thread", LogOptions.WriteToServerConsole);
		return null;
	}

	/// <summary>
	/// Each dead blueprint gets a new fleet of its own at the given universe position with identity
	/// rotation, and always becomes that fleet's flagship. The blueprint's name is applied after
	/// registration through ChangeNameAndFlowDown.
	/// </summary>
	public Force GenerateDeadBlueprint(Blueprint BP, Vector3d universePosition, ObjectId team)
	{
		if (Aux.IsMainThread)
		{
			Force forceFromBlueprint = Force.CreateDeadFromBlueprint(BP, team);
			FleetManager.Instance.CreateNewFleet(team, universePosition, Quaternion.identity, (ObjectId)null).AddForce(forceFromBlueprint, enumFlagshipCreationChoice.always);
			this.forces.Add(forceFromBlueprint);
			forceFromBlueprint.ChangeNameAndFlowDown(BP.blueprintName);
			forceFromBlueprint.Visible = true;
			return forceFromBlueprint;
		}
		AdvLogger.LogError("Should not be generating dead blueprints in a background thread", LogOptions.WriteToServerConsole);
		return null;
	}

	/// <summary>
	/// When the world map menu is active, the map camera centres on the force's universe position.
	/// Otherwise the external camera is focused on the force through a PositionReturnForce.
	/// </summary>
	public void FocusOnForce(Force f)
	{
		if (((GuiAbstractBase)WorldMap.Instance).MenuActive)
			MapCameraControl.Instance.CentreOnUniversePosition(f.GetUniversalPositionOfForce(true));
		else
			ClientInterface.GetInterface().Get_I_world_cCameraControl().FocusExternalCameraOnThis(new FocusCameraSettings(new PositionReturnForce(f), DistanceChangeMethod.DoingStrategicFocus));
	}

	/// <summary>
	/// The force is registered before it is added to F and never becomes flagship.
	/// </summary>
	public Force AddOutOfPlayForceToFleet(Fleet F, FactionObjectId designId, Vector3 lp, Quaternion lr, ObjectId team)
	{
		if (Aux.IsMainThread)
		{
			Force outOfPlayForce = Force.CreateForceForFaction(designId, team, lp, lr);
			this.forces.Add(outOfPlayForce);
			F.AddForce(outOfPlayForce, enumFlagshipCreationChoice.never);
			return outOfPlayForce;
		}
		AdvLogger.LogError("Should not be adding out of play forces to a fleet from a background thread", LogOptions.WriteToServerConsole);
		return null;
	}

	/// <summary>
	/// Linear search by Id that returns the first match or null, so its cost grows with the number
	/// of forces.
	/// </summary>
	public Force GetForceByID(ObjectId ID)
	{
		for (int index = 0; index < this.forces.Count; ++index)
		{
			if (this.forces[index].Id == ID)
				return this.forces[index];
		}
		return null;
	}

	/// <summary>
	/// Failing forces are collected first and deleted afterwards, because DeleteForce removes
	/// entries from forces and removing during the indexed loop would skip elements. The list is
	/// allocated only when something fails. Fleet deletion logic runs after the force deletions, in
	/// the same call.
	/// </summary>
	public void UpdateEveryFrameMainThreadDeletionLogic(ITimeStep dt)
	{
		if (Aux.IsMainThread)
		{
			List<Force> forceList = null;
			for (int index = 0; index < this.forces.Count; ++index)
			{
				if (!this.forces[index].CheckEverythingIsOK())
				{
					if (forceList == null)
						forceList = new List<Force>();
					forceList.Add(this.forces[index]);
				}
			}
			if (forceList != null)
			{
				foreach (Force force in forceList)
					this.DeleteForce(force);
			}
			FleetManager.Instance.FixedUpdateFleetDeleteLogicMainThreadOnly(dt);
		}
		else
			AdvLogger.LogError("Force deletion logic should be called in main thread only", LogOptions.WriteToServerConsole);
	}

	/// <summary>
	/// Order per frame: every force updates its in-play markers and bounding boxes. Only while no
	/// battle is running, the general markers update and a non-client rehomes at most one force.
	/// Finally every force runs its drone fixed update.
	/// </summary>
	public void UpdateEveryFrame(ITimeStep t)
	{
		for (int index = 0; index < this.forces.Count; ++index)
		{
			Force force = this.forces[index];
			force.FixedUpdateMoveMarkersWhenInPlay();
			force.UpdateBoundingBoxesAndGetInfo();
		}
		if (BattleOrchestrator.Instance.BattleState == BattleState.Idle)
		{
			for (int index = 0; index < this.forces.Count; ++index)
			{
				Force force = this.forces[index];
				force.FixedUpdateMoveMarkers();
			}
			if (!Net.IsClient)
				this.RehomeOverlappingForces();
		}
		for (int index = 0; index < this.forces.Count; ++index)
		{
			Force force = this.forces[index];
			force.MothershipAndDrone.RunFixedUpdate();
		}
	}

	/// <summary>
	/// The deletion is logged, sent to clients when running as server and prepared before list
	/// membership is checked. A force not in the list is therefore still prepared and synched, but
	/// the method returns false; true means an entry was removed.
	/// </summary>
	public bool DeleteForce(Force f)
	{
		if (!Aux.IsMainThread)
		{
			AdvLogger.LogError("Should not be trying to delete forces from a background thread", LogOptions.WriteToServerConsole);
			return false;
		}
		AdvLogger.LogInfo(f.Name + " deleted", LogOptions.LogToServerLogs);
		if (Net.IsServer)
			MultiplayerManager.Instance.SynchMaintainer.ServerSide.ForceDeleted(f);
		f.PrepareForDeletion(true);
		if (!this.forces.Contains(f))
			return false;
		this.forces.Remove(f);
		return true;
	}

	/// <summary>
	/// Each in-play force farther from its fleet than the campaign limit gets a new fleet at its
	/// own universe position with yaw-only rotation, and becomes that fleet's flagship.
	/// </summary>
	private void DetachDistantForces()
	{
		foreach (Force force in this.forces)
		{
			if (force.State == enumForceState.InPlay && force.GetDistanceFromFleet() > CampaignConstants.distanceFromFleetBeforeAutoLeave)
			{
				FleetManager.Instance.CreateNewFleet(force.FactionId, force.GetUniversalPositionOfForce(false), force.GetGameRotationOfForceYOnly(), (ObjectId)null).AddForce(force, enumFlagshipCreationChoice.always);
				AdvLogger.LogInfo("Force (" + force.Name + ") leaving fleet as too far from the fleet", LogOptions.WriteToFlightRecorder);
			}
		}
	}

	public int GetNumberOfForces()
	{
		return this.forces.Count;
	}

	/// <summary>
	/// No bounds check: i must lie in 0..Count-1, or the list throws ArgumentOutOfRangeException.
	/// </summary>
	public Force GetForce(int i)
	{
		return this.forces[i];
	}

	public void HarvestResource(ITimeStep t)
	{
		ProcessEngineWrapper.Run(this.forces, t.DeltaTime);
	}

	/// <summary>
	/// Checks run in a fixed order and the first match wins: deleted, game mode, in play, drone,
	/// blueprint, battle state, then blockade. For example, an in-play drone reports alreadyInPlay
	/// rather than ItsADrone. During a battle, an included force that has not withdrawn gets
	/// canChangePriority instead of OK.
	/// </summary>
	public enumForcePlayPermission CanIPlayForce(Force f)
	{
		if (f.Deleted)
			return enumForcePlayPermission.Deleted;
		if (!this.GameTypeSupportsPlayPull())
			return enumForcePlayPermission.wrongGameMode;
		if (f.State == enumForceState.InPlay)
			return enumForcePlayPermission.alreadyInPlay;
		if (f.MothershipAndDrone.IsDrone)
			return enumForcePlayPermission.ItsADrone;
		if (f.State == enumForceState.Blueprint)
			return enumForcePlayPermission.ItsABlueprint;
		if (BattleOrchestrator.Instance.BattleState != BattleState.Idle)
		{
			if (!f.BattleInfo.IncludedInBattle)
				return enumForcePlayPermission.notInBattle;
			return f.BattleInfo.Withdrawn ? enumForcePlayPermission.alreadyWithdrawn : enumForcePlayPermission.canChangePriority;
		}
		return f.Fleet.BlockadeInfo.IsBlockaded ? enumForcePlayPermission.blockaded : enumForcePlayPermission.OK;
	}

	/// <summary>
	/// Any campaign or the single-player designer allows play and pull. The tutorial allows it only
	/// when its settings make the PlayAndPull operation available.
	/// </summary>
	public bool GameTypeSupportsPlayPull()
	{
		if (InstanceSpecification.i.Header.IsAnyCampaign || InstanceSpecification.i.Header.IsSinglePlayerDesigner)
			return true;
		return GAME_STATE.GetGameType() == enumGameType.tutorial && TutorialSettings.AvailabilityOf.This(Operation.PlayAndPull);
	}

	/// <summary>
	/// Uses the same first-match ordering as CanIPlayForce. While a battle is preparing, even an
	/// in-play force reports notInPlay. When the player team has exactly one force in play or
	/// waiting, the result is retreat. Otherwise GetHealthDifference(15) below -0.1 gives
	/// suppressed, and anything else gives withdraw.
	/// </summary>
	public enumForcePullPermission CanIPullForce(Force f)
	{
		if (f.Deleted)
			return enumForcePullPermission.Deleted;
		if (!this.GameTypeSupportsPlayPull())
			return enumForcePullPermission.wrongGameMode;
		if (f.State != enumForceState.InPlay)
			return enumForcePullPermission.notInPlay;
		if (f.C.State == enumConstructableState.scrapping)
			return enumForcePullPermission.currentlyScrapping;
		if (f.MothershipAndDrone.IsDrone)
			return enumForcePullPermission.ItsADrone;
		if (BattleOrchestrator.Instance.BattleState != BattleState.Idle)
		{
			if (BattleOrchestrator.Instance.BattleState == BattleState.Preparing)
				return enumForcePullPermission.notInPlay;
			if (BattleOrchestrator.Instance.BattleForceManager.PlayerTeam.InPlayAndWaitingCount() == 1)
				return enumForcePullPermission.retreat;
			return f.C.SupressionRestricted.GetHealthDifference(15) < -0.1f ? enumForcePullPermission.suppressed : enumForcePullPermission.withdraw;
		}
		return enumForcePullPermission.OK;
	}

	/// <summary>
	/// Compares squared distances, so no square roots are needed, and ties keep the earlier force.
	/// Returns null when the list is empty or no force passes fnSelect.
	/// </summary>
	public Force GetClosestForceToThisUniversePoint(Vector3d universePosition, Func<Force, bool> fnSelect)
	{
		double closestSqrDistance = double.PositiveInfinity;
		double sqrDistance = 0.0;
		Force closestForce = null;
		foreach (Force force in this.forces)
		{
			if (fnSelect(force))
			{
				sqrDistance = (force.GetUniversalPositionOfForce(false) - universePosition).sqrMagnitude;
				if (sqrDistance < closestSqrDistance)
				{
					closestSqrDistance = sqrDistance;
					closestForce = force;
				}
			}
		}
		return closestForce;
	}

	/// <summary>
	/// Returns true for an empty list.
	/// </summary>
	public bool AreAllForcesOutOfPlay()
	{
		foreach (Force force in this.forces)
		{
			if (force.State == enumForceState.InPlay)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Skips in-play forces whose C is null or whose C state is scrapping.
	/// </summary>
	public void TakeAllForcesOutOfPlay()
	{
		foreach (Force force in this.forces)
		{
			if (force.State == enumForceState.InPlay && force.C != null && force.C.State != enumConstructableState.scrapping)
				ForcePlayingAndPulling.PullForce(force, PlayPullRequestSource.Player);
		}
	}

	/// <summary>
	/// Only forces in the Blueprint state are deleted; any other force is left untouched.
	/// </summary>
	public void DestroyDeadBlueprint(Force f)
	{
		if (f.State != enumForceState.Blueprint)
			return;
		this.DeleteForce(f);
	}

	/// <summary>
	/// Examines only one force per call. The cursor advances before any early return, so successive
	/// frames cycle through the list. For example, with 3 forces and a cursor of 3, the cursor
	/// wraps to 0, force 0 is checked and the cursor becomes 1. Structures are skipped, as are
	/// forces whose faction is missing or has no controller, and forces without a valid design id.
	/// </summary>
	private void RehomeOverlappingForces()
	{
		if (this.forces.Count == 0)
			return;
		if (this._lastRehome >= this.forces.Count)
			this._lastRehome = 0;
		Force force1 = this.forces[this._lastRehome++];
		if (force1.GetConstructableType() == enumConstructableTypes.structure)
			return;
		InstanceFaction faction = InstanceSpecification.i.Factions.GetFaction(force1.FactionId);
		if (faction == null || faction.eController == FactionController.None || !force1.Source.DesignIdValid)
			return;
		WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(force1.Source.DesignId);
		// The offset callback returns a fully random spawn offset while i is at most 5. After that
		// it keeps the offered offset and randomises only its height.
		PositionAdjustmentFtdFleet fleetAdjust = new PositionAdjustmentFtdFleet(force1.Fleet, force1, (Vector3)designOfFaction.MinimumDimensions, (Vector3)designOfFaction.MaximumDimensions)
		{
			GetSpawnPointOffset = (i, offset) =>
			{
				if (i <= 5)
					return designOfFaction.GetRandomSpawnPointOffset();
				offset.y = designOfFaction.GetRandomSpawnPointOffset().y;
				return offset;
			}
		};
		Vector3d universalPositionOfForce = force1.GetUniversalPositionOfForce(false);
		Quaternion rotation = force1.GetGameRotationOfForce();
		// Adjust gets up to 10 tries within 75% of the campaign maximum distance from the fleet.
		// Only a Repositioned result changes the force.
		int times = 10;
		float maximumDistance = CampaignConstants.forceMaxDistanceFromFleet * 0.75f;
		Vector3d position = universalPositionOfForce;
		if (fleetAdjust.Adjust(ref position, ref rotation, ref maximumDistance, 80f, ref times) != RepositionState.Repositioned)
			return;
		// The adjusted universe position is converted to a frame position and stored as the ideal
		// in-fleet pose. It is then issued as a waypoint order so that the force moves there.
		force1.SetIdealPositionAndRotationInFleetViaGlobalPositionAnRotation(MainFrame.UniversalPositionToFramePosition(position), rotation);
		AIWaypointControl.Instance.IssueForcePositionAndRotationInFleetOrder(force1, force1.IdealPositionInFleet, force1.IdealRotationInFleet);
	}

	/// <summary>
	/// Combines the forces' waypoint systems. FleetMove or Patrol alone is kept as it is, and
	/// seeing both yields FleetMoveAndPatrol and stops the loop. Any other value is ignored. For
	/// example, [None, Patrol, Patrol, FleetMove] gives FleetMoveAndPatrol, and an empty list gives
	/// None.
	/// </summary>
	public ForceWaypointSystem WhatWaypointSystemsAreAvailable(List<Force> fs)
	{
		ForceWaypointSystem forceWaypointSystem1 = ForceWaypointSystem.None;
		foreach (Force force in fs)
		{
			ForceWaypointSystem waypointSystem = force.GetWaypointSystem();
			if (waypointSystem != ForceWaypointSystem.None)
			{
				if (waypointSystem == ForceWaypointSystem.FleetMove)
				{
					if (forceWaypointSystem1 == ForceWaypointSystem.Patrol)
					{
						forceWaypointSystem1 = ForceWaypointSystem.FleetMoveAndPatrol;
						break;
					}
					if (forceWaypointSystem1 == ForceWaypointSystem.None)
						forceWaypointSystem1 = ForceWaypointSystem.FleetMove;
				}
				else if (waypointSystem == ForceWaypointSystem.Patrol)
				{
					if (forceWaypointSystem1 == ForceWaypointSystem.FleetMove)
					{
						forceWaypointSystem1 = ForceWaypointSystem.FleetMoveAndPatrol;
						break;
					}
					if (forceWaypointSystem1 == ForceWaypointSystem.None)
						forceWaypointSystem1 = ForceWaypointSystem.Patrol;
				}
			}
		}
		return forceWaypointSystem1;
	}

	/// <summary>
	/// Returns true for an empty list.
	/// </summary>
	public bool AreAllForcesFlagships(List<Force> fs)
	{
		foreach (Force force in fs)
		{
			if (!force.IsFlagship)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Keeps first-seen order without duplicates. Because of the Contains check, cost grows
	/// quadratically with the number of distinct fleets.
	/// </summary>
	public List<Fleet> ForcesToFleets(List<Force> fs)
	{
		List<Fleet> fleetList = new List<Fleet>();
		foreach (Force force in fs)
		{
			if (!fleetList.Contains(force.Fleet))
				fleetList.Add(force.Fleet);
		}
		return fleetList;
	}

	public Force SelectForceUsingMouse(Func<Force, bool> fnSelector, ref float minimumRange)
	{
		return this.SelectForce(fnSelector, ref minimumRange, Input.mousePosition);
	}

	public Force SelectForceUsingCrossHair(Func<Force, bool> fnSelector, ref float minimumRange)
	{
		// Uses the screen centre as the crosshair point. The width and height are halved with
		// integer division before the conversion to float.
		return this.SelectForce(fnSelector, ref minimumRange, new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 0.0f));
	}

	/// <summary>
	/// Casts a ray from the foreground camera through screenPos and tests it against each selected
	/// force's bounding box, placed at the force's game position and rotation. minimumRange is both
	/// the farthest accepted hit and, on return, the range of the chosen hit. If nothing is hit, it
	/// is unchanged and null is returned.
	/// </summary>
	private Force SelectForce(Func<Force, bool> fnSelector, ref float minimumRange, Vector3 screenPos)
	{
		Ray ray = CameraManager.GetSingleton().foregroundCamera.ScreenPointToRay(screenPos);
		Force force = null;
		RayCuboidIntersection cuboidIntersection = new RayCuboidIntersection();
		foreach (Force candidateForce in ForceManager.Instance.forces)
		{
			if (fnSelector(candidateForce) && cuboidIntersection.CheckIntersection(new Vector3((float)candidateForce.minx, (float)candidateForce.miny, (float)candidateForce.minz), new Vector3((float)candidateForce.maxx, (float)candidateForce.maxy, (float)candidateForce.maxz), candidateForce.GetGamePositionOfForce(), candidateForce.GetGameRotationOfForce(), ray.origin, ray.direction, minimumRange, false) && cuboidIntersection.Range < minimumRange)
			{
				minimumRange = cuboidIntersection.Range;
				force = candidateForce;
			}
		}
		return force;
	}

	/// <summary>
	/// Returns the lowest non-negative index not used by any undeleted force with a source; name is
	/// used only in the log. For example, used indices {0, 1, 3} give 2. Each probe scans the whole
	/// list.
	/// </summary>
	public int GetOpenExternalIndex(string name)
	{
		int c = 0;
		while (true)
		{
			Force force = this.forces.FirstOrDefault(t => !t.Deleted && t.Source != null && t.Source.ExternalIndex == c);
			if (force == null)
			{
				AdvLogger.LogInfo(string.Format("External index {0} is open and has been returned for {1}", c, name), LogOptions.None);
				return c;
			}
			c++;
		}
	}

	/// <summary>
	/// Once a RepairingFactionDesign force's StateOfRepair reaches 1, its Source becomes a faction
	/// design source for the same design that keeps the force's data. If no design is found, the
	/// source stays unchanged and an error is logged.
	/// </summary>
	public void HandleRepairingFactionVehicles()
	{
		for (int index = 0; index < this.forces.Count; ++index)
		{
			Force force1 = this.forces[index];
			if (force1.Source.Type == ForceSource.RepairingFactionDesign && force1.ZENLELIX.StateOfRepair >= 1f)
			{
				WorldSpecificationFactionDesign factionDesign = force1.Source.GetFactionDesign();
				if (factionDesign != null)
					force1.Source = new ForceFactionDesignSource(factionDesign.Id, force1.Data, SpawnReason.None);
				else
					AdvLogger.LogError("A RepairingFactionDesign was found with no design reference- so could not be converted into ForceFactionDesignSource.", LogOptions.WriteToServerConsole);
			}
		}
	}
}
