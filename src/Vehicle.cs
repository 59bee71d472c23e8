/*
 * A main construct specialised as a vehicle. Construction adds water and sails modules, and the
 * game object is either a real Unity component or a dummy under unit testing. Each fixed update
 * interpolates network state on clients or, elsewhere, steadies small new vehicles, raises speed
 * notices for the local team and pushes the vehicle up when its centre of mass is below terrain.
 * Each frame update sets the rigidbody's kinematic flag by construct state: frozen vehicles are
 * lifted and levelled, dead ones rise out of water, and normal or scrapping ones are dynamic.
 * Block damage and repair refresh drag on neighbouring blocks, and GetCob averages air pump and
 * buoyancy force positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Common.Forces;
using SeltaVel.Common.Masses;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Scheduling;
using SeltaVel.Core.Help;
using Net = SeltaVel.Core.Net;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Core.Widgets;
using SeltaVel.Environments;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Ftd.Constructs.Modules.Main.Sails;
using SeltaVel.Ftd.Constructs.Modules.Main.Water;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Profiling;
using SeltaVel.Ui.Special.InfoStore;

/// <summary>
/// put the special aspects for a vehicle and their main frame handling here
/// </summary>
public class Vehicle : MainConstruct
{
	//constructors
	static Vehicle()
	{
		// Loaded once before first use of the type and shared by all vehicles for their info
		// messages.
		_locFile = Loc.GetFile("Constructs_Vehicle");
	}

	/// <summary>
	/// Time of the last stay-on-map push; limits pushes to one per 2 s.
	/// </summary>
	private readonly GameTime _lastPropulsionApplied = new GameTime();

	// Locale
	public static ILocFile _locFile;

	//the modules
	IWater _pumps;
	public IWaterRestricted PumpsRestricted => Pumps;
	/// <summary>
	/// Looked up on first access and cached; a null lookup is not cached, so the next access tries
	/// again.
	/// </summary>
	public IWater Pumps => _pumps ?? (_pumps = MainModuleDictionary.GetInterface<IWater>());

	ISails _sails;
	public ISailsRestricted SailsRestricted => Sails;
	public ISails Sails => _sails ?? (_sails = MainModuleDictionary.GetInterface<ISails>());

	public override void CONSTRUCT(Force force, IGlobalPosition globalPosition, CreatorDetails details)
	{
		base.CONSTRUCT(force, globalPosition, details);

		// Registered under the concrete type and both the full and restricted interfaces, which is
		// what Pumps and Sails look up.
		MainModuleDictionary.Add<VehicleWater005, IWater, IWaterRestricted>(new VehicleWater005(this));

		MainModuleDictionary.Add<VehicleSails, ISails, ISailsRestricted>(new VehicleSails(this));
	}

	public override void SpawnGameObject(IGlobalPosition globalPosition)
	{
		// Unit tests get a dummy game object that needs no Unity component.
		if (!Constants.Get.IsUnitTesting)
		{
			var vehicleGameObject = new GameObject().AddComponent<VehicleGameObject>();
			vehicleGameObject.SetFrame(globalPosition);
			// Both references point at the same object, and the back-references let it reach this
			// construct.
			GameObject = vehicleGameObject;
			MainGameObject = vehicleGameObject;
            GameObject.AllConstruct = this;
            vehicleGameObject.MainConstruct = this;
        }
		else
		{
			var vehicleGameObject = new DummyVehicleGameObject();
			vehicleGameObject.SetFrame(globalPosition);
			GameObject = vehicleGameObject;
			MainGameObject = vehicleGameObject;
            GameObject.AllConstruct = this;
			vehicleGameObject.MainConstruct = this;
		}
	}

    public override SeltaVel.Common.Forces.IVehicleForces GetVehicleForces()
	{
		return PlatformPhysics.Forces;
	}

    public override enumConstructableTypes GetConstructableType()
    {
        return enumConstructableTypes.vehicle;
    }

    public override void InitialiseOptionalStage1p5SpawnDefaultBlocks()
    {
        // Picks one of two starting block GUIDs: the first when cleanup is AllHeartStone or
        // heartstone placement is Off, the second otherwise.
        if (InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp == SeltaVel.Ftd.Planets.Instances.Headers.ConstructableCleanUp.AllHeartStone ||
            InstanceSpecification.i.Header.CommonSettings.HeartstonePlacement == SeltaVel.Ftd.Planets.Instances.Headers.HeartStonePlacement.Off)
        {
            SpawnInitialBlock(new Guid("6a7c1ad1-21e5-4b2e-bf04-cc08d639313c")); //need a heartstone on new things to make a constructable a constructable in this branch
        }
        else
        {
            SpawnInitialBlock(new Guid("9a0ae372-beb4-4009-b14e-36ed0715af73")); //need a heartstone on new things to make a constructable a constructable in this branch
        }
    }

    public override void FixedUpdate(ITimeStep dt)
	{
		// A destroyed vehicle skips all fixed-step work, including the base step.
		if (Destroyed)
		{
			return;
		}
		base.FixedUpdate(dt);
		// Clients take positions from network interpolation, while non-clients run local
		// stabilisation; exactly one of the two runs each step.
		if (Net.IsClient)
        {
            InterpolateExtrapolate();
        }

        if (!Net.IsClient)
        {
            Stabilise();
        }
        //player notification
        if ((InstanceSpecification.i.Header.IsSinglePlayerDesigner || InstanceSpecification.i.Header.IsAnyCampaign) && Constants.Get.IsInGame && Rounding.R0(GameTimer.Instance.TimeCache) % 20f == 0f && GetTeam() == GAME_STATE.MyTeam)
        {
            // Speed notices are shown only when build mode is inactive; a missing build singleton
            // counts as not inactive, so nothing is shown. The enclosing condition holds on every
            // fixed step whose game time rounds, via R0, to a multiple of 20, not just once per 20
            // s.
            if (cBuild.GetSingleton()?.IsInactive() ?? false)
            {
                if (TopSpeedAndAltitude.SyncData.TopSpeedCapacity.Us < 1f)
                {
                    // Capacity is a fraction shown as a percentage; e.g. 0.734 becomes 73.4 and is
                    // rounded to 73.
                    InfoStore.Add(_locFile.Format("Info_CruiseAchieve", "{0}: out of play top speed is at {1}% of what it should be due to building works- achieve a new speed record.", GetName(), Rounding.R0(TopSpeedAndAltitude.SyncData.TopSpeedCapacity.Us * 100f).ToString()));
                }
                if (TopSpeedAndAltitude.SyncData.CruiseSpeedCapacity.Us < 1f)
                {
                    InfoStore.Add(_locFile.Format("Info_CruiseRecapture", "{0}: Out of play cruise speed is at {1}% of what it should be due to building works- recapture a cruise speed in the V menu.", GetName(), Rounding.R0(TopSpeedAndAltitude.SyncData.CruiseSpeedCapacity.Us * 100f).ToString()));
                }
            }
        }

		//check about staying off the ground
		CheckIfUnderLand();
	}

	/// <summary>
	/// Applies only to vehicles with fewer than 9 alive blocks, within 20 s of spawning, in game.
	/// The rotation turns toward the flattened heading with up kept vertical, at 5 times the fixed
	/// step per call; e.g. a step of 0.02 gives a slerp factor of 0.1.
	/// </summary>
	void Stabilise()
	{
		//Stabilise the freebuildmode vehicle
		if (AllBasicsRestricted.GetNumberAliveBlocks() < 9 && SpawnTime.Since < 20f && Constants.Get.IsInGame)
		{
			Vector3 safeForward = SafeForward;
			safeForward.y = 0f;
			// A heading pointing straight up or down flattens to zero, and LookRotation needs a
			// non-zero direction, so that case is skipped.
			if (safeForward != Vector3.zero)
			{
				Rigidbody rigidbody = GameObject.GetComponent<Rigidbody>();
				rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, Quaternion.LookRotation(safeForward, Vector3.up), 5f * GameTimer.Instance.FixedDeltaTimeCache);
			}
		}
	}
	
	public override void TransformShifted()
	{
		base.TransformShifted();
		// Interpolation state built before the shift is discarded.
		NI.Reset();
	}

	void InterpolateExtrapolate()
	{
		// Packs the current rigidbody state into vectors (position, velocity, angular velocity,
		// force, torque), one rotation and the network time; the computed state is read back by
		// the same indices, so the order must match.
		if (NI.IsActive)
		{
			AbstractModule<SchedulerProfile>.Instance.NetworkSynchApplyClient.Start();
			Rigidbody body = GameObject.GetComponent<Rigidbody>();
			State old = new State(new[]
			{
				body.position,
				body.velocity,
				body.angularVelocity,
				PlatformPhysics.Forces.CalculatedForce.Force,
				PlatformPhysics.Forces.CalculatedForce.Torque
			}, new[]
			{
				body.rotation
			}, Network.time);
			State state = NI.CalculateStateNow(old);
			body.MovePosition(state.v[0]);
			body.MoveRotation(state.r[0]);
			// A VelocityChange of the difference leaves the body at exactly the interpolated
			// velocity.
			body.AddForce(state.v[1] - body.velocity, ForceMode.VelocityChange);
			// Unity does not support setting velocity on a kinematic body, so angular velocity is
			// only written when dynamic.
			if (!body.isKinematic)
			{
				body.angularVelocity = state.v[2];
			}
			PlatformPhysics.Forces.ClientInterpolatedForce = new VehicleTotalForceSet
			{
				Force = state.v[3],
				Torque = state.v[4]
			};
			AbstractModule<SchedulerProfile>.Instance.NetworkSynchApplyClient.Finish();
		}
	}

    public override void Update(ITimeStep dt)
    {
        if (!Destroyed)
        {
            base.Update(dt);

            // Checked again after base.Update so state handling is skipped if the vehicle became
            // destroyed during it.
            if (!Destroyed)
            {
                //set constructable state
                if (State == enumConstructableState.frozen)
                {
                    SetKinematic(true);
                    float constructableAltitude = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(FastPosition);
                    float waterHeightAtPoint = MainFrame.GetWaterHeightAtFramePoint(FtdEnvironmentManager.Instance.GetCurrentWaveSettings(), FastPosition);
                    // Compares the lowest point (position y plus the minimum local block y) with
                    // 15 above the higher of terrain and water; e.g. y 10 with minimum -3 gives 7,
                    // which is under 2 + 15 = 17 for water at 2, so the vehicle rises 0.2 this
                    // update.
                    if (MainThreadPosition.y + AllBasicsRestricted.GetMin().y < Mathf.Max(constructableAltitude, waterHeightAtPoint) + 15f)
                    {
                        Vector3 pos = GameObject.MainThreadPosition;
                        pos.y += 0.2f;
                        MainGameObject.MainThreadMoveRigidbody(pos);
                    }
                    Vector3 forward = MainThreadForward;
                    forward.y = 0f;
                    // Levels the frozen vehicle toward its flattened heading at 0.4 times the
                    // fixed step per update.
                    MainGameObject.MainThreadRotateRigidbody(Quaternion.Slerp(MainThreadRotation, Quaternion.LookRotation(forward, Vector3.up), 0.4f * GameTimer.Instance.FixedDeltaTimeCache));
                    // When disconnected, freezing ends once the build tool is inactive or targets
                    // another construct, or when there is no client interface.
                    if (Net.IsDisconnected)
                    {
                        var I = ClientInterface.GetInterface();
                        if (I != null)
                        {
                            if(I.Get_I_All_cBuild().GetCC()!=this || I.Get_I_All_cBuild().IsInactive())
                            {
                                State = enumConstructableState.normal;
                            }
                        }
                        else
                        {
                            State = enumConstructableState.normal;
                        }
                    }
                }
                else if (State == enumConstructableState.dead || AllBasics.GetNumberAliveBlocks() == 0)
                {
                    SetKinematic(true);
                    if (MainThreadAltitude < WorldSpecification.i.Physics.WaterLevel)
                    {
                        Vector3 raisedPosition = MainThreadPosition;
                        raisedPosition.y += 0.05f;
                        MainGameObject.MainThreadMoveRigidbody(raisedPosition);
                    }
                }
                else if (State == enumConstructableState.normal || State == enumConstructableState.scrapping)
                {
                    SetKinematic(false);
                }
            }
        }
    }

    void SetKinematic(bool kinematic)
    {
        // Outside the game the rigidbody's kinematic flag is left alone.
        if (Constants.Get.IsInGame)
        {
            CheckAndSetKinematic(kinematic);
        }
    }

    void CheckAndSetKinematic(bool doKinematic)
    {
        MyRigidbody.isKinematic = doKinematic;
    }

    public override void ShiftToStayOnMap(Vector3 normalisedDirectionToStayOnMap, float magnitudeOfProblem)
    {
        // Pushes at most once per 2 s. Below a centre-of-mass height of 20 an extra upward push of
        // 30 times the mass is added, and the inward push is 100 times the mass; both act at the
        // local centre of mass plus a random offset.
        if (_lastPropulsionApplied.Since > 2f)
        {
            _lastPropulsionApplied.Now();
            ITotalMass totalMassInterface = PartPhysicsRestricted.TotalMassInterface;
            float y = totalMassInterface.GCOM.y;
            if (y < 20f)
            {
                ForceAddition.AddForce(new ForceAddition(Vector3.up * (float)totalMassInterface.TotalMass.UnitySimulationMass * 30f, totalMassInterface.LCOM + Vectors.RandomVector3(5f), 2f, enumForceType.AboveWaterHullForceGroup)
                {
                    RollOffTo = 0f
                });
            }
            ForceAddition.AddForce(new ForceAddition
            (
                normalisedDirectionToStayOnMap * (float)totalMassInterface.TotalMass.UnitySimulationMass * 100f,
                totalMassInterface.LCOM + Vectors.RandomVector3(5f), 2f, enumForceType.AboveWaterHullForceGroup
            ));
            // Marks the current time as an external trigger to stop the top speed measurement.
            TopSpeedAndAltitude.ExternalTriggerTimeToStopMeasurement.Now();
            InfoStore.Add(_locFile.Get("Info_PushedBackIn", "<color=red>{0} is out of the bounds of the map and being pushed back in! </color>", true), GetName());
        }
    }

	/// <summary>
	/// While the centre of mass is below the terrain surface, an upward force of 20 times the mass
	/// is requested from the force pool on every fixed step.
	/// </summary>
	public void CheckIfUnderLand()
	{
		//heights
		float heightAboveTerrain = StaticTerrainAltitude.HeightAboveTerrain(PartPhysics.TotalMassInterface.GCOM);

		//holding under water
		if (heightAboveTerrain < 0f)
		{
			//fixed force addition

			PlatformPhysics.RequestForce(ForcePools.ComForcePool.Acquire().Initialise(Vector3.up * (float)PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass * 20f, enumForceType.BelowWaterHullForceGroup));

		}
	}

    public override void ChangeWhenBlockDamagedOrRemoved(Block B, bool removed)
    {
        // Drag is always refreshed when a block is removed, but on mere damage only when the skin
        // constant enables it.
        if (SeltaVel.Common.Drag.SkinConsts.RecalculateDragStopAsBlocksDieAndRepair || removed)
        {
            UpdateDragOfNearbyBlocksForBlockChange(B);
        }

        base.ChangeWhenBlockDamagedOrRemoved(B, removed);
    }

    public override void ChangeWhenBlockAddedOrRepaired(Block B, bool repaired)
    {
		// A newly added block always gets drag recalculated, a repaired one only when the skin
		// constant enables it; the block itself is recalculated with true, its neighbours with
		// false.
		if (SeltaVel.Common.Drag.SkinConsts.RecalculateDragStopAsBlocksDieAndRepair || !repaired)
		{
            B.RecalculateDragValuesInAllDirections(SkinCalc as SeltaVel.Common.Drag.ISkinCallback, true);
			UpdateDragOfNearbyBlocksForBlockChange(B);
		}

        base.ChangeWhenBlockAddedOrRepaired(B, repaired);
    }

	/// <summary>
	/// GetPosition sets positionCount on the first call, so the loop covers every cell of a
	/// multi-cell block.
	/// </summary>
	void UpdateDragOfNearbyBlocksForBlockChange(Block B)
	{
		SeltaVel.Common.Drag.ISkinCallback skinCallback = SkinCalc as SeltaVel.Common.Drag.ISkinCallback;
        int positionCount = 1;
        int positionIndex = 0;
        for (positionIndex = 0; positionIndex < positionCount; positionIndex++)
        {
            Vector3i position = B.GetPosition(positionIndex, ref positionCount);
            foreach (Vector3i direction in Aux.SixDirections)
            {
                Block blockViaLocalPosition = AllBasicsRestricted.GetBlockViaLocalPosition(position + direction);
                // Skips empty cells, dead blocks, and other cells of the same changed block.
                if (blockViaLocalPosition != null && blockViaLocalPosition.IsAlive && blockViaLocalPosition != B)
                {
                    blockViaLocalPosition.RecalculateDragValuesInAllDirections(skinCallback, false);
                }
            }
        }
    }

    /// <summary>
    /// Magnitude-weighted average of air pump and buoyancy force positions; e.g. 100 at x 0 and 300
    /// at x 4 gives x 3. Falls back to CentreOfMass when the total magnitude is zero.
    /// </summary>
    public Vector3 GetCob()
    {
        Vector3 point = Vector3.zero;
        float magnitude = 0f;
        float totalMagnitude = 0f;
        foreach (AirPump airPump in BlockTypeStorage.AirPumpStore.Blocks)
        {
            SeltaVel.Common.Forces.IVehicleForce vehicleForce = airPump.CreateVehicleForce(airPump.Responder.ControlValueNow);
            if (vehicleForce != null)
            {
                magnitude = vehicleForce.Force.magnitude;
                point += vehicleForce.GetGlobalPosition(GameObject, PartPhysics.TotalMass.LCOM) * magnitude;
                totalMagnitude += magnitude;
            }
        }
        List<SeltaVel.Common.Forces.IVehicleForce> buoyancyForces = Buoyancy.CreateVehicleForces();
        foreach (SeltaVel.Common.Forces.IVehicleForce buoyancyForce in buoyancyForces)
        {
            if (buoyancyForce != null)
            {
                magnitude = buoyancyForce.Force.magnitude;
                point += buoyancyForce.GetGlobalPosition(GameObject, PartPhysics.TotalMass.LCOM) * magnitude;
                totalMagnitude += magnitude;
            }
        }
        if (totalMagnitude > 0f)
        {
            return point / totalMagnitude;
        }
        return CentreOfMass;
    }
}
