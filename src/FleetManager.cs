/*
 * A lazily created singleton owns the list of all fleets and mirrors each one into its faction's
 * Control.FleetList when fleets are added or removed. The private constructor registers a teardown
 * hook, resets the list on scene change and starts the Visibility coroutine, which updates
 * fog-of-war visibility for one fleet per frame. FixedUpdate drives the per-fleet position,
 * altitude and speed updates. FixedUpdateFleetDeleteLogicMainThreadOnly removes fleets that fail
 * CheckEverythingIsOK through RemoveFleet, which must run on the main thread and informs
 * multiplayer sync when acting as server. The remaining methods query the list by id, by range
 * from the camera or a point, by closest match or enemy, by board section and by mouse ray.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using Object = UnityEngine.Object;
using SeltaVel.Core.Returns.Positions;

public class FleetManager
{
    private static FleetManager _instance = null;
    public static FleetManager Instance
    {
        get
        {
            // The first access builds the manager. After TearDown nulls _instance, the next access
            // builds a fresh one, which registers its hooks again and starts another Visibility
            // coroutine.
            return _instance ?? (_instance = new FleetManager());
        }
    }

    /// <summary>
    /// AddFleetToList and RemoveFleet keep this list in step with each faction's Control.FleetList.
    /// Changing it directly skips that mirroring.
    /// </summary>
    public List <Fleet> fleets = new List <Fleet>();

    private FleetManager()
    {
        TestTearDown.RegisterForSingletonTeardown(TeardownPhase.BeforeLevelLoaded, TearDown);
        GameEvents.SceneChange.RegWithEvent(Reset);
        CoroutineLaunch.StartThisCoroutine(Visibility());
    }

    private void TearDown()
    {
        // Reset runs first so that fleets are prepared for deletion before the singleton is
        // dropped. Unregistering Reset stops scene changes from reaching this discarded manager.
        Reset();
        _instance = null;
        GameEvents.SceneChange.UnregWithEvent(Reset);
        Aux.CallGc();
        Fleet.Collected = 0;
    }

    private void Reset()
    {
        // make sure each fleet's forces have been removed first
        for (var i = 0; i < fleets.Count; i++)
        {
            // Faction FleetLists and multiplayer sync are not touched here, unlike in RemoveFleet.
            var kk = fleets[i];
            kk.PrepareForDeletion();
        }
        fleets.Clear();
    }

    public IEnumerator Visibility()
    {
        // Waits one frame before fetching FoWManager.Instance.
        yield return null;

        var FoW = FoWManager.Instance;
        
        while (true)
        {
            // The coroutine yields after every fleet, so each frame processes one fleet. count is
            // re-read after each yield because the list can change between frames. For example, if
            // the list drops from 5 to 3 while at index 2, the loop ends after that index.
            for(int count = fleets.Count, ii = 0; ii < count; ii++)
            {
                var F = fleets[ii];
    
                if(F != null)
                {
                    // Fleets of the player's own team, and all of their forces, are always marked
                    // visible.
                    if(F.FactionId == GAME_STATE.MyTeam)
                    {
                        for (int kk = 0; kk < F.forces.Count; kk++)
                        {
                           var f_ = F.forces[kk];
                           if (f_ != null)
                           {
                                f_.Visible = true;
                           }
                        }
                        F.Visible = true;
                    }
                    else
                    {
                        // For any other faction, each force is visible only if its position,
                        // converted to local map coordinates, is visible in the fog of war. seen
                        // records whether any force was.
                        var seen = false;
                        for (int kk = 0; kk < F.forces.Count; kk++)
                        {
                            var f = F.forces[kk];
                            if (f != null)
                            {
                                if (FoW.GetVisibleFromWorldPosition(MapToWorld.GameWorldToLocalOnMap(f.GetGamePositionOfForce()))) 
                                {
                                    f.Visible = true;
                                    seen = true;
                                } 
                                else
                                {
                                    f.Visible = false;
                                }
                            }
                        }
    
                        // if either the fleet is visible or its all out of vision
                        if(FoW.GetVisibleFromWorldPosition(MapToWorld.GameWorldToLocalOnMap(F.CurrentPosition)) || seen)
                        {
                            F.Visible = true;
                        }
                        else
                        {
                            F.Visible = false;
                        }
                    }
                }
                yield return null;
                count = fleets.Count;
            }
            // With an empty list the inner loop never yields, so this yield keeps the endless loop
            // from blocking the frame.
            yield return null;
        }
    }
        
    public Fleet CreateNewFleet(
        ObjectId team, 
        Vector3d universePosition, 
        Quaternion r, 
        ObjectId IdOfNewFleet = null)
    {
        // With no faction for team, the method logs an error and returns null, and no fleet or id
        // is created.
        var fac = InstanceSpecification.i.Factions.GetFaction(team);
        if (fac != null)
        {
            FactionObjectId id;
            if (IdOfNewFleet == null)
            {
                // The faction's fleet registry issues the id. When IdOfNewFleet is given, it is
                // passed on so that the registry can base the new id on it.
                id = fac.Fleets.GetANewFleetId();
            }
            else
            {
                id = fac.Fleets.GetANewFleetId(IdOfNewFleet);
            }
            var f = new Fleet(id, universePosition, r);
            AddFleetToList(f);
            return f;
        }
        AdvLogger.LogError("Could not create a fleet on factionId " + team + " because there is no corresponding faction.", LogOptions.MajorImprotance | LogOptions.UnityLogger);
        return null;
    }

	public void AddFleetToList(Fleet F)
	{
		fleets.Add(F);
		// Registers the fleet both in the global list and in its faction's list. RemoveFleet
		// undoes both.
		InstanceSpecification.i.Factions.GetFaction(F.FactionId).Control.FleetList.Add(F);
	}

	public Fleet GetFleetByID(FactionObjectId ID)
	{
		// A linear search that returns the first match, or null when none match.
		return fleets.FirstOrDefault(t => t.Id == ID);
	}

	public Fleet GetFleetByID(ObjectId ID)
	{
		return fleets.FirstOrDefault(t => t.Id.ObjectId == ID);
	}

	public Fleet CreateNewFleet(MainConstruct C)
	{
		// Uses the construct's team, universal position and safe rotation. The construct's force
		// is added only if F is not null, with flagship choice ifempty.
		var F = CreateNewFleet(C.GetTeam(), C.GameObject.GlobalPosition.GetCoord().UniversalPosition, C.SafeRotation, null);
		if (F != null)
		{
			F.AddForce(C.GetForce(), enumFlagshipCreationChoice.ifempty);
		}
		return F;
	}

	public List<Fleet> GetClientFleets(float maxRange)
	{
		var selectedBoards = new List<Fleet>();
		// Comparing squared distances avoids a square root per fleet. Only the player's own fleets
		// within the full 3D camera distance are returned, and deleted fleets are not skipped
		// here.
		var maxRangeSquared = maxRange * maxRange;
		var cameraPos = ClientInterface.GetInterface().Get_I_All_Movement().GetCamTransform().position;
		foreach (var F in fleets)
		{
			if (F.FactionId == GAME_STATE.MyTeam)
			{
				if ((cameraPos - F.Get_I_fleetCurrentPosition().GetPosition()).sqrMagnitude < maxRangeSquared)
				{
					selectedBoards.Add(F);
				}
			}
		}
		return selectedBoards;
	}

	public void FocusOnFleet(Fleet F)
	{
		var cameraControl = ClientInterface.GetInterface().Get_I_world_cCameraControl();
		cameraControl.FocusExternalCameraOnThis(
		    new FocusCameraSettings(new PositionReturnForce(F.flagShip), DistanceChangeMethod.DoingStrategicFocus));
	}

	public List<Fleet> GetClientFleetsInRange(float maxRange)
	{
		var ret = new List<Fleet>();
		var maxRangeSquared = maxRange * maxRange;
		float range;
		var camPos = CameraManager.GetSingleton().Position;
		foreach (var F in fleets)
		{
		    if (F.Deleted) continue;
			if (F.FactionId == GAME_STATE.MyTeam)
			{
			    // Unlike GetClientFleets, deleted fleets are skipped, the camera comes from
			    // CameraManager, and height is ignored by zeroing y.
			    var offset = camPos - F.Get_I_fleetCurrentPosition().GetPosition();
                offset.y = 0f;
                range = offset.sqrMagnitude;
				if (range < maxRangeSquared)
				{
					ret.Add(F);
				}
			}
		}
		return ret;
	}

    public List<Fleet> GetFleetsInRange(Vector3 gp, float maxRange)
    {
        var ret = new List<Fleet>();
        var maxRangeSquared = maxRange * maxRange;
        foreach (var current in fleets)
        {
            if (!current.Deleted)
            {
                // Fleets of every faction are included, and distance is horizontal only.
                var offset = gp - current.CurrentPosition;
                offset.y = 0f;
                if (offset.sqrMagnitude < maxRangeSquared)
                {
                    ret.Add(current);
                }
            }
        }
        return ret;
    }
	
	public void FixedUpdateFleetDeleteLogicMainThreadOnly(ITimeStep dt)
	{
		if (!Aux.IsMainThread)
		{
            AdvLogger.LogError("Fleet deletion should only be called from the main thread", LogOptions.MajorImprotance | LogOptions.UnityLogger);
            return;
		}
        // Failing fleets are collected first and removed afterwards, because RemoveFleet shrinks
        // fleets and would shift indices during the loop. The list is created only when something
        // fails.
        List <Fleet> fleetsMarkedForRemoval = null;
		for (int i = 0; i < fleets.Count; i++)
		{
			if (!fleets[i].CheckEverythingIsOK())
			{
				if (fleetsMarkedForRemoval == null) fleetsMarkedForRemoval = new List <Fleet>();
				fleetsMarkedForRemoval.Add(fleets[i]);
			}
		}
	    if (fleetsMarkedForRemoval == null) return;
        foreach (var fleet in fleetsMarkedForRemoval)
        {
            RemoveFleet(fleet);
        }
	}

	public void FixedUpdate(ITimeStep t)
	{
		for (int i = 0; i < fleets.Count; i++)
		{
			var f = fleets[i];

			if (!Net.IsClient)
			{
				// Only a non-client provides flagships.
				FactionAIHelper_FleetSetup.ProvideFlagshipIfRequired(f);
			}
			
            // While the battle is idle, each fleet runs its own position update and may be pulled
            // toward the camera. Otherwise only the client-side movement update runs.
            if (BattleOrchestrator.Instance.BattleState == BattleState.Idle)
            {
                f.RunPositionFixedUpdate();

                if (ForceManager.Instance.GameTypeSupportsPlayPull())
                {
                    f.PullIfTooFarFromCamera();
                }
            }
            else
            {
                f.movement.RunClientPositionUpdate();
            }

            // Maximum altitude and speed are recomputed on every step in both branches.
            f.movement.CalculateMaximumAltitude();
            f.movement.CalculateMaximumSpeed();
		}
	}

	public void RemoveFleet(Fleet F)
	{
		if (!Aux.IsMainThread)
		{
            AdvLogger.LogError("RemoveFleet should only be called from main thread", LogOptions.MajorImprotance | LogOptions.UnityLogger);
		    return;
		}
	    if (Net.IsServer)
	    {
	        // When serving, the deletion is reported to multiplayer sync before the fleet is
	        // prepared and removed.
	        MultiplayerManager.Instance.SynchMaintainer.ServerSide.FleetDeleted(F);
	    }

        F.PrepareForDeletion();
		fleets.Remove(F);

	    var faction = InstanceSpecification.i.Factions.GetFaction(F.FactionId);
	    // A missing faction is tolerated, and the fleet is then removed from the global list only.
	    if (faction != null)
	    {
	        faction.Control.FleetList.Remove(F);
	    }
	}

	/// <summary>
	/// Computes the range to the closest fleet specified by the lambda function
	/// </summary>
	/// <returns>The to closest fleet.</returns>
	/// <param name="F">F.</param>
	/// <param name="fnLookingFor">A lambda function that determines which fleets are interesting for the range to it.</param>
	public float RangeToClosestFleet(Fleet F, Func<Fleet, bool> fnLookingFor)
	{
        // F itself is included whenever fnLookingFor accepts it, and it then yields a range of 0.
        return RangeToClosestFleet(F.CurrentPosition, fnLookingFor);
	}

    public float RangeToClosestFleet(Vector3 GP, Func<Fleet, bool> fnLookingFor)
    {
        // Squared ranges are compared, with one square root at the end. When no fleet matches, the
        // result is PositiveInfinity.
        var rangeSquared = 0f;
        var closest = float.PositiveInfinity;
        foreach (var fleet in fleets.Where(F => fnLookingFor(F)))
        {
            rangeSquared = (fleet.CurrentPosition - GP).sqrMagnitude;
            closest = Mathf.Min(closest, rangeSquared);
        }
        if (closest != float.PositiveInfinity)
        {
            return Mathf.Sqrt(closest);
        }
        return float.PositiveInfinity;
    }

    public float RangeToClosestEnemyFleet(Fleet F)
    {
        return RangeToClosestEnemyFleet(F.CurrentPosition, F.FactionId);
    }

    public float RangeToClosestEnemyFleet(Vector3 GP, ObjectId myTeam)
    {
        var rangeSquared = 0f;
        var closest = float.PositiveInfinity;
        foreach (var fleet in fleets)
        {
            // A fleet counts as an enemy when GAME_STATE.AttackLogic holds for myTeam against its
            // faction. Dead blueprint fleets are ignored.
            if (GAME_STATE.AttackLogic(myTeam, fleet.FactionId))
            {
                if (fleet.IsDeadBlueprintFleet())
                {
                    continue;
                }

                rangeSquared = (fleet.CurrentPosition - GP).sqrMagnitude;
                closest = Mathf.Min(closest, rangeSquared);
            }
        }
        if (closest != float.PositiveInfinity)
        {
            return Mathf.Sqrt(closest);
        }
        return float.PositiveInfinity;
    }

    // returns null if no fleet meets call function requirements 
    // returns the range to the closest fleet
    public Fleet GetClosestFleet(Vector3 GP, Func<Fleet, bool> fnSelect, out float range)
    {
        var rangeSquared = 0f;
        var closest = float.PositiveInfinity;
        Fleet closestFleet = null;
        foreach (var fleet in fleets)
        {
            if (fnSelect(fleet))
            {
                rangeSquared = (fleet.CurrentPosition - GP).sqrMagnitude;
                // The comparison is strict, so on equal ranges the earlier fleet in the list wins.
                if (rangeSquared < closest)
                {
                    closest = rangeSquared;
                    closestFleet = fleet;
                }
            }
        }
        if (closestFleet != null)
        {
            range = Mathf.Sqrt(closest);
            return closestFleet;
        }
        range = float.PositiveInfinity;
        return null;
    }

    // same as GetClosestFleet but the y axis is not taken into account.
    public Fleet GetClosestFleetNoY(Vector3 GP, Func<Fleet, bool> fnSelect, out float range)
    {
        var rangeSquared = 0f;
        var closest = float.PositiveInfinity;
        Fleet closestFleet = null;
        foreach (var fleet in fleets)
        {
            if (fnSelect(fleet))
            {
                // Height is dropped by zeroing y. For example, a fleet 10 units straight above GP
                // gets a range of 0.
                var offset = fleet.CurrentPosition - GP;
                offset.y = 0f;
                rangeSquared = offset.sqrMagnitude;
                if (rangeSquared < closest)
                {
                    closest = rangeSquared;
                    closestFleet = fleet;
                }
            }
        }
        if (closestFleet != null)
        {
            range = Mathf.Sqrt(closest);
            return closestFleet;
        }
        range = float.PositiveInfinity;
        return null;
    }

    public int GetNumberOfFleets()
    {
		return fleets.Count;
	}

	public Fleet GetFleet(int i)
	{
		// No bounds check, so i must lie between 0 and GetNumberOfFleets() - 1.
		return fleets[i];
	}

    public bool IsThereEnemyFleetInThisBoardSection(int x, int y, ObjectId team)
    {
        foreach (var fleet in fleets)
        {
            if (fleet.IsDeadBlueprintFleet()) continue;
            
            // A fleet matches when its board section equals (x, y) as BoardEast and BoardNorth and
            // it is an enemy of team. Dead blueprint fleets are skipped.
            var fbc = fleet.Get_I_fleetCurrentPosition().GetBoardSectionCoords();
            if (fbc.BoardEast == x && fbc.BoardNorth == y)
            {
                if (GAME_STATE.AttackLogic(team, fleet.FactionId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Selects the fleet using the mouse angle from the camera. The angle choosen will be the smallest angle between
    /// the mouse axis and the fleet.
    /// </summary>
    /// <returns>The fleet using mouse.</returns>
    /// <param name="fnSelector">Fn selector.</param>
    public Fleet SelectFleetUsingMouse(Func<Fleet, bool> fnSelector, ref float minimumAngle)
    {
        // minimumAngle is both input and output: only fleets at a smaller angle, in degrees, to
        // the mouse ray replace it. A result is returned only if the best angle is below 5. For
        // example, passing 180 with a best match at 7 returns null but leaves minimumAngle at 7.
        var ry = CameraManager.GetSingleton().foregroundCamera.ScreenPointToRay(Input.mousePosition);
        var origin = ry.origin;
        var direction = ry.direction;
        
        Vector3 enemyDirection;
        Fleet result = null;
        foreach (var fleet in Instance.fleets)
        {
            if (fnSelector(fleet))
            {
                enemyDirection = fleet.Get_I_fleetCurrentPosition().GetPosition() - origin;
                var angle = Vector3.Angle(direction, enemyDirection);
                if (angle < minimumAngle)
                {
                    minimumAngle = angle;
                    result = fleet;
                }
            }
        }
        return minimumAngle < 5f ? result : null;
    }
}
