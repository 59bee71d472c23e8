/*
 * Drives adventure mode on each tick. RunAdventureMode adds elapsed time and the primary force's
 * horizontal travel to shared counters in InstanceSpecification.i.Adventure, and each counter
 * gates a random roll that may spawn a warp gate, a resource zone or an enemy force ahead of that
 * force. Spawn and warp decisions are made where Net.NotClient holds, and a server mirrors them to
 * clients by RPC, while the Common_ methods hold the state changes that are applied locally.
 * Common_DoWarp resets the plane. A separate build-up metric grows while the force stays near its
 * logged past positions, and it summons a hunter fleet.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

public static class AdventureModeProgression
{
	private static RealTime _debugSpawn;

	static AdventureModeProgression()
	{
		AdventureModeProgression._debugSpawn = new RealTime();
	}

	public static void RunAdventureMode(ITimeStep dt)
	{
		// Time in the plane accumulates before the checks below, so it also grows on clients and
		// while no primary force exists.
		InstanceSpecification.i.Adventure.TimeInWarpPlane += dt.DeltaTime;
		if (!InstanceSpecification.i.Adventure.PrimaryForceExists)
		{
			return;
		}
		// Clients stop here, so the distance counters, position log and spawn rolls only advance
		// where Net.NotClient holds.
		if (!Net.NotClient)
		{
			return;
		}
		Force primaryForce = InstanceSpecification.i.Adventure.PrimaryForce;
		Vector3 horizontalStep = primaryForce.C.PartPhysicsRestricted.iVelocities.VelocityVector * dt.DeltaTime;
		// Vertical motion is dropped, so climbing or diving does not count towards the distance
		// counters. For example, a velocity of (30, 10, 40) over 0.1 s gives a step of (3, 0, 4)
		// and adds 5 to each counter.
		horizontalStep.y = 0f;
		float magnitude = horizontalStep.magnitude;
		InstanceSpecification.i.Adventure.DistanceTravelledSinceForcesSpawned += magnitude;
		InstanceSpecification.i.Adventure.DistanceTravelledSinceResourceSpawned += magnitude;
		InstanceSpecification.i.Adventure.DistanceTravelledSinceWarpGateSpawned += magnitude;
		InstanceSpecification.i.Adventure.TimeSinceWeLoggedPosition += dt.DeltaTime;
		// A position is logged roughly once every 60 seconds into the circular buffer that
		// AccumulateHunterFleetMetric compares against.
		if (InstanceSpecification.i.Adventure.TimeSinceWeLoggedPosition > 60f)
		{
			InstanceSpecification.i.Adventure.TimeSinceWeLoggedPosition = 0f;
			InstanceSpecification.i.Adventure.PrimaryForcePositions.Add(primaryForce.C.GetPositionForForce());
		}
		// A plane entered through an Alone gate gets no hunter build-up, resource zones or enemy
		// forces; only warp gates keep spawning.
		if (InstanceSpecification.i.Adventure.CurrentPlaneType != WarpGateType.Alone)
		{
			AdventureModeProgression.AccumulateHunterFleetMetric(dt);
			AdventureModeProgression.PotentiallySpawnRz(dt);
			AdventureModeProgression.PotentiallySpawnForce(dt);
		}
		AdventureModeProgression.PotentiallySpawnAWarpGate(dt);
	}

	public static void DoAWarp(MapWarpGate newGate)
	{
		// The server queues the plane change for clients before applying the same change locally.
		if (Net.IsServer)
		{
			InstantComs.GetSingleton().SendRpc(new RpcRequest((n) => SeltaVel.Ftd.Multiplayer.NetworkCommunication.ServerOutgoingRpcs.ChangeWarpPlane(n, newGate.Type, newGate.WorldPosition)));
		}
		AdventureModeProgression.Common_DoWarp(newGate.Type, newGate.WorldPosition);
	}

	public static void Common_DoWarp(WarpGateType gateType, Vector3d warpGatePosition)
	{
		GUISoundManager.GetSingleton().PlayExplodingTextSound();
		float difficulty = InstanceSpecification.i.Adventure.WarpPlaneDifficulty;
		// Easier caps the value at 100 before subtracting 5, Harder floors it at 0 before adding
		// 5, and Alone adds 15. For example, Easier from 120 starts from 100 − 5 = 95.
		if (gateType == WarpGateType.Easier)
		{
			difficulty = Rounding.RoundToNearestMultipleOf(Mathf.Min(difficulty, 100f) - 5f, 5f);
		}
		else if (gateType == WarpGateType.Harder)
		{
			difficulty = Rounding.RoundToNearestMultipleOf(Mathf.Max(difficulty, 0f) + 5f, 5f);
		}
		else if (gateType == WarpGateType.Alone)
		{
			difficulty = Rounding.RoundToNearestMultipleOf(difficulty + 15f, 5f);
		}
		// The clamp keeps difficulty within 0.1 to 100, so a rounded result of 0 becomes 0.1.
		difficulty = Mathf.Clamp(difficulty, 0.1f, 100f);
		SeltaVel.Ftd.AchievementsAndStats.FtdAchievementAndStatListener.Instance.AdventureModeDifficultyReached(difficulty);
		InstanceSpecification.i.Adventure.WarpGates.ForEach((t) => UnityEngine.Object.Destroy(t.WarpGate.gameObject));
		InstanceSpecification.i.Adventure.WarpGates.Clear();
		InstanceSpecification.i.ResourceZones.Zones.Clear();
		SeltaVel.Ftd.Planets.Instances.Resources.StaticResourceZoneHelper.ClearOnLoad();
		InstanceSpecification.i.ResourceZones.Dumps.Clear();
		int constructCount = StaticConstructablesManager.constructables.Count;
		// After each destroy the loop steps back one index and shrinks the count, which suits a
		// list that drops the destroyed entry. The construct that moves into slot i is then
		// checked next, and player-team constructs are kept.
		for (int i = 0; i < constructCount; i++)
		{
			if (StaticConstructablesManager.constructables[i].GetTeam() != GAME_STATE.MyTeam)
			{
				StaticConstructablesManager.constructables[i].DestroyCompletely(DestroyReason.Wiped, true);
				i--;
				constructCount--;
			}
		}
		// The counters reset after the wipe, so distance rolls in the new plane start from zero
		// and the hunter metric has no old positions to weigh.
		InstanceSpecification.i.Adventure.WarpPlaneDifficulty = difficulty;
		InstanceSpecification.i.Adventure.TimeInWarpPlane = 0f;
		InstanceSpecification.i.Adventure.DistanceTravelledSinceForcesSpawned = 0f;
		InstanceSpecification.i.Adventure.DistanceTravelledSinceResourceSpawned = 0f;
		InstanceSpecification.i.Adventure.DistanceTravelledSinceWarpGateSpawned = 0f;
		InstanceSpecification.i.Adventure.PrimaryForcePositions.Reset();
		InstanceSpecification.i.Adventure.CurrentPlaneType = gateType;
		if (gateType == WarpGateType.Alone)
		{
			// An Alone plane is seeded with 50 Harder gates at once, and later rolls in that plane
			// also yield only Harder gates.
			for (int j = 0; j < 50; j++)
			{
				AdventureModeProgression.SpawnAWarpGate(WarpGateType.Harder);
			}
		}
		// Poorness follows the gate's x position as 0.5 + clamp(x / 10000, −0.5, 0.5), so x = 2500
		// gives 0.75 and any x ≤ −5000 gives 0.
		float weatherPoorness = Mathf.Clamp01(0.5f + Mathf.Clamp((float)(warpGatePosition.x / 10000.0), -0.5f, 0.5f));
		InstanceSpecification.i.Adventure.InstanceWeatherPoorness = weatherPoorness;
		var currentWeather = SeltaVel.Environments.FtdEnvironmentManager.Instance.CurrentWeather;
		if ((currentWeather) != null)
		{
			currentWeather.Duration = -10f;
			currentWeather.ForceTime = -10f;
		}
		new GameEvents().__ClearBattleEffects();
	}

	private static void PotentiallySpawnAWarpGate(ITimeStep dt)
	{
		// There is one roll per 100 units of travel at a 2% chance, about one gate per 5000 units.
		// Subtracting instead of zeroing keeps the surplus, and because only one roll happens per
		// tick, a large surplus is worked off over later ticks.
		float distancePerRoll = 100f;
		if (InstanceSpecification.i.Adventure.DistanceTravelledSinceWarpGateSpawned > distancePerRoll)
		{
			if (UnityEngine.Random.value > 0.98f)
			{
				AdventureModeProgression.SpawnAWarpGate(AdventureModeProgression.ChoseWarpGateType());
			}
			InstanceSpecification.i.Adventure.DistanceTravelledSinceWarpGateSpawned -= distancePerRoll;
		}
	}

	private static WarpGateType ChoseWarpGateType()
	{
		float roll = UnityEngine.Random.Range(0f, 1f);
		WarpGateType result = WarpGateType.Harder;
		// Poorness in 0..1 scales both chances by 0.75..1.25. At 0.5, a roll below 0.05 gives
		// Alone, 0.05 to 0.25 gives Easier and the rest gives Harder.
		float poornessFactor = 1f + (InstanceSpecification.i.Adventure.InstanceWeatherPoorness - 0.5f) * 0.5f;
		float easierChance = 0.25f * poornessFactor;
		float aloneChance = 0.05f * poornessFactor;
		if (roll < easierChance)
		{
			result = WarpGateType.Easier;
		}
		// This test comes after the Easier one, so Alone overrides Easier for the lowest rolls.
		if (roll < aloneChance)
		{
			result = WarpGateType.Alone;
		}
		if (InstanceSpecification.i.Adventure.CurrentPlaneType == WarpGateType.Alone)
		{
			result = WarpGateType.Harder;
		}
		return result;
	}

	private static void SpawnAWarpGate(WarpGateType type)
	{
		Vector3d gatePosition = AdventureModeProgression.FindAPointInFrontOfPrimaryForce(5000f);
		// FindAPointInFrontOfPrimaryForce returns y = 0, so the height is replaced by a spline
		// sampled at a random point.
		gatePosition.y = EngineSplines.Instance.AdventureWarpAltitude.Evaluate(UnityEngine.Random.value);
		AdventureModeProgression.Common_SpawnWarpGate(gatePosition, type);
		// The gate is built locally first, then the server forwards the same position and type.
		if (Net.IsServer)
		{
			InstantComs.GetSingleton().SendRpc(new RpcRequest((n) => SeltaVel.Ftd.Multiplayer.NetworkCommunication.ServerOutgoingRpcs.SpawnWarpGate(n, gatePosition, type)));
		}
	}

	public static void Common_SpawnWarpGate(Vector3d universalPosition, WarpGateType type)
	{
		InstanceSpecification.i.Adventure.WarpGates.Add(new MapWarpGate(universalPosition, type));
	}

	private static Quaternion RotationToLookAtPrimaryForce(Vector3 p)
	{
		// The direction runs from the primary force to p with height removed, so the rotation
		// faces away from the force in the horizontal plane.
		Vector3 flatDirection = p - InstanceSpecification.i.Adventure.PrimaryForcePosition;
		flatDirection.y = 0f;
		return Quaternion.LookRotation(flatDirection);
	}

	private static void PotentiallySpawnForce(ITimeStep dt)
	{
		// There is one roll per 500 units at a 5% chance, about one force per 10,000 units, and
		// _SpawnForce may still refuse the spawn.
		float distancePerRoll = 500f;
		if (InstanceSpecification.i.Adventure.DistanceTravelledSinceForcesSpawned > distancePerRoll)
		{
			if (UnityEngine.Random.value > 0.95f)
			{
				AdventureModeProgression.SpawnAForce();
			}
			InstanceSpecification.i.Adventure.DistanceTravelledSinceForcesSpawned -= distancePerRoll;
		}
	}

	private static void SpawnAForce()
	{
		Vector3d pos = AdventureModeProgression.FindAPointInFrontOfPrimaryForce(5000f);
		AdventureModeProgression._SpawnForce(pos, Quaternion.identity);
	}

	private static void PotentiallySpawnRz(ITimeStep dt)
	{
		// A 1% chance per 100 units gives about one resource zone per 10,000 units.
		float distancePerRoll = 100f;
		if (InstanceSpecification.i.Adventure.DistanceTravelledSinceResourceSpawned > distancePerRoll)
		{
			if (UnityEngine.Random.value > 0.99f)
			{
				AdventureModeProgression.SpawnAnRz();
			}
			InstanceSpecification.i.Adventure.DistanceTravelledSinceResourceSpawned -= distancePerRoll;
		}
	}

	private static void SpawnAnRz()
	{
		Vector3d pos = AdventureModeProgression.FindAPointInFrontOfPrimaryForce(5000f);
		// Zones sit at a fixed height of 50. The reserve is a spline sample of a random 0..1
		// input, multiplied by 4.
		pos.y = 50.0;
		float materialAmount = EngineSplines.Instance.AdventureNaturalReserveCurve.Evaluate(UnityEngine.Random.Range(0f, 1f)) * 4f;
		if (Net.IsServer)
		{
			Coms.AddRpc(new RpcRequest((n) => SeltaVel.Ftd.Multiplayer.NetworkCommunication.ServerOutgoingRpcs.SpawnResourceZoneAdventure(n, pos, materialAmount)));
		}
		AdventureModeProgression.Common_SpawnRz(pos, materialAmount);
	}

	public static void Common_SpawnRz(Vector3d universalPosition, float materialAmount)
	{
		// The universal position is converted into main-frame coordinates before instantiating.
		// Growth and radius are fixed, and the radius is written to both the map record and the
		// zone object.
		SeltaVel.Ftd.Planets.Instances.Resources.ResourceZone resourceZone = R_Gameplay.ResourceZone.InstantiateACopy(PlanetList.MainFrame.UniversalPositionToFramePosition(universalPosition), Quaternion.identity);
		resourceZone.MakeAResourceZoneIfWeDontHaveOne();
		resourceZone.MapResourceZone.Material.ReserveAmount = materialAmount;
		resourceZone.MapResourceZone.Material.Growth = 25f;
		resourceZone.MapResourceZone.Radius = 175f;
		resourceZone.Radius = 175f;
	}

	private static Vector3d FindAPointInFrontOfPrimaryForce(float range)
	{
		// A yaw offset in degrees, taken from a spline at a random −1..1, is applied on top of the
		// force's heading with roll and pitch removed, giving a flat bearing at the given range.
		float y = EngineSplines.Instance.AdventureAngleCurve.Evaluate(UnityEngine.Random.Range(-1f, 1f));
		Quaternion rotation = InstanceSpecification.i.Adventure.PrimaryForce.C.myTransform.rotation;
		rotation = Angles.RemoveRollAndPitch(rotation);
		Vector3d point = InstanceSpecification.i.Adventure.PrimaryForceUniversePosition + Quaternion.Euler(0f, y, 0f) * rotation * new Vector3(0f, 0f, range);
		// The height is zeroed, and each caller sets its own y.
		point.y = 0.0;
		return point;
	}

	private static void AccumulateHunterFleetMetric(ITimeStep dt)
	{
		// The scale comes from the points (300, 0) and (600, 1) against seconds spent in the
		// plane, clamped to 0..1, and it multiplies every contribution below.
		float fac = Mathf.Clamp01(Interp.TwoPoints(new Vector2(300f, 0f), new Vector2(600f, 1f), InstanceSpecification.i.Adventure.TimeInWarpPlane));
		// A NaN stays NaN after any addition, so it is reset to 0 before accumulating.
		if (float.IsNaN(InstanceSpecification.i.Adventure.HunterFleetBuildUp))
		{
			InstanceSpecification.i.Adventure.HunterFleetBuildUp = 0f;
		}
		CircularBuffer<Vector3> primaryForcePositions = InstanceSpecification.i.Adventure.PrimaryForcePositions;
		Vector3 positionForForce = InstanceSpecification.i.Adventure.PrimaryForce.C.GetPositionForForce();
		// Only filled slots are visited, up to the lesser of the records written and the buffer
		// size.
		for (int i = 0; i < Mathf.Min(primaryForcePositions.CurrentRecord, primaryForcePositions.Size); i++)
		{
			Vector3 byOffsetFromCurrent = primaryForcePositions.GetByOffsetFromCurrent(i);
			float distance = Vector3.Distance(byOffsetFromCurrent, positionForForce);
			// The weight grows with offset i and falls with distance, which is floored at 10
			// units. Offset 5 at 20 units adds 0.25 × fac per second, and offset 0 adds nothing.
			float weight = i / Mathf.Max(10f, distance);
			InstanceSpecification.i.Adventure.HunterFleetBuildUp += weight * fac * dt.DeltaTime;
		}
		// Above 600 a hunter fleet is spawned, and SpawnHunterFleet resets the metric to 0.
		if (InstanceSpecification.i.Adventure.HunterFleetBuildUp > 600f)
		{
			AdventureModeProgression.SpawnHunterFleet();
		}
	}

	private static void SpawnHunterFleet()
	{
		InstanceSpecification.i.Adventure.HunterFleetBuildUp = 0f;
		// Hunters come from a random whole-degree bearing 5000 units away, not from the forward
		// arc that other spawns use.
		int bearing = UnityEngine.Random.Range(0, 360);
		float distance = 5000f;
		Vector3d pos = InstanceSpecification.i.Adventure.PrimaryForceUniversePosition + Quaternion.Euler(0f, (float)bearing, 0f) * new Vector3(0f, 0f, distance);
		pos.y = 0.0;
		AdventureModeProgression._SpawnForce(pos, Quaternion.identity);
	}

	private static void _SpawnForce(Vector3d pos, Quaternion r)
	{
		int enemyCount = 0;
		float enemyVolume = 0f;
		// Null entries are skipped; every other non-player construct adds to the count and to the
		// live volume.
		for (int i = 0; i < StaticConstructablesManager.constructables.Count; i++)
		{
			MainConstruct mainConstruct = StaticConstructablesManager.constructables[i];
			if (mainConstruct != null && mainConstruct.GetTeam() != GAME_STATE.MyTeam)
			{
				enemyCount++;
				enemyVolume += mainConstruct.AllBasics.VolumeAliveUsed;
			}
		}
		// Nothing spawns once there are more than 10 enemies or more than 80000 volume, and hunter
		// fleets are capped in the same way.
		if (enemyCount > 10 || enemyVolume > 80000f)
		{
			return;
		}
		RandomSelection<SeltaVel.Ftd.Planets.Factions.Designs.WorldSpecificationFactionDesign> randomSelection = new RandomSelection<SeltaVel.Ftd.Planets.Factions.Designs.WorldSpecificationFactionDesign>();
		// Candidates are the designs of factions whose controller is AI_General, excluding four
		// fleet blueprint types.
		IEnumerable<SeltaVel.Ftd.Planets.Factions.Designs.WorldSpecificationFactionDesign> aiDesigns = from t in SeltaVel.Ftd.Planets.Factions.FactionSpecifications.i.Factions
			where t.InstanceOfFaction.eController == SeltaVel.Ftd.Planets.Instances.Factions.FactionController.AI_General
			from design in t.Designs.Designs
			select design;
		foreach (SeltaVel.Ftd.Planets.Factions.Designs.WorldSpecificationFactionDesign factionDesign in aiDesigns)
		{
			if (aiDesigns != null)
			{
				if (factionDesign.BlueprintType != SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType.BlockadeRunner && factionDesign.BlueprintType != SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType.MainBattlefleetOffshore && factionDesign.BlueprintType != SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType.SupportBattlefleetOffshore && factionDesign.BlueprintType != SeltaVel.Ftd.Planets.Factions.Designs.enumBlueprintType.MainBattlefleetRings)
				{
					randomSelection.Add(factionDesign);
				}
			}
		}
		SeltaVel.Ftd.Planets.Factions.Designs.WorldSpecificationFactionDesign chosenDesign = randomSelection.Select((SeltaVel.Ftd.Planets.Factions.Designs.WorldSpecificationFactionDesign t) => {
			// Each weight is a normal probability of the plane's difficulty, taken with the
			// design's difficulty mean and sigma, multiplied by the design's adventure chance.
			float weight = Maths.NormalProbability(InstanceSpecification.i.Adventure.WarpPlaneDifficulty, t.AdventureModeDifficultyMean, t.AdventureModeDifficultySigma) * t.AdventureModeChance;
			return weight;
		});
		if (chosenDesign != null)
		{
			// The spawn height comes from the design's spawn point offset.
			pos.y = chosenDesign.GetRandomSpawnPointOffset().y;
			SpawnInstructions spawnInstructions = SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative;
			// Connected games send a silent spawn request through the request manager, while other
			// games spawn the blueprint directly; both use IgnoreDamage and Creative.
			if (Net.IsConnected)
			{
				SeltaVel.Ftd.Multiplayer.Requests.SpawnRequest spawnRequest = SeltaVel.Ftd.Multiplayer.Requests.SpawnRequest.CreatePlanetRequest(chosenDesign.Id, pos, r, chosenDesign.Id.FactionId, SpawnInstructions.None);
				spawnRequest.SpawningInstructions = spawnInstructions;
				spawnRequest.SetSilent(true);
				SeltaVel.Ftd.Multiplayer.Requests.SpawnRequestManager.Instance.NewSpawnRequest(spawnRequest);
			}
			else
			{
				LoadHelper.SpawnAndInitialiseResourcesBlueprint(chosenDesign.Id, pos, r, chosenDesign.Id.FactionId, NetworkViewID.unassigned, spawnInstructions, null, null);
			}
		}
	}
}
