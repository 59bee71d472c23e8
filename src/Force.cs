/*
 * Represents one unit of a fleet through its whole life: out of play on the map, in play as a live
 * MainConstruct held in C, or a dead blueprint. Its design comes from a swappable Source object
 * whose type changes with each transition, while Data holds the name, bounds, resources and the
 * ZENLELIX stats that speed, altitude, radar and tooltips read. Position and rotation are stored
 * relative to the owning Fleet and converted through it, so most geometry calls need Fleet to be
 * set. Transitions such as MakeInPlay, MakeOutOfPlay and MakeDeadBlueprint rebuild Source and
 * State together and expect the main thread, while the FixedUpdate methods move the stored markers
 * each tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts;
using SeltaVel.Ai;
using SeltaVel.Core;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Ftd.Constructs.Modules.Main.Events;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Fleets;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Rz;
using SeltaVel.Ftd.Rz.Drawing;
using SeltaVel.Ftd.Rz.Transfer;
using SeltaVel.Ftd.Rz.Transfer.SupplyGroups;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Hash;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Special.ButtonsAndBars;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;
using Ftd.Planets.Factions.Players;

/// <summary>
/// The explicit interface members below forward to this force's own State, Fleet, Source and Data,
/// so battle, supply and offscreen code read those values without keeping a separate copy.
/// </summary>
[Serializable]
public class Force : IResourceBarUiInstructions, IBattleForce, ICommonForce, IHasAFactionDesign, IAvoidable, IMemberOfSupplyGroup, SeltaVel.Core.Help.Clusterer.IClusterable<IMemberOfSupplyGroup>, IOffscreenBattleForce
{
    /// <summary>
    /// Shared by every force; player-visible strings below are looked up through it with a key and
    /// a default text argument.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Fleets_Forces_Force");

    /// <summary>
    /// Built in the constructor only outside unit testing and handed out by GetDots only for the
    /// local player's team, so it can be null.
    /// </summary>
    private DotSet<Force> FriendlyDots;

    /// <summary>
    /// Passed to the ProcessEngineUiHelp description calls in GetToolTip and replaced by its
    /// CleanUp result in PrepareForDeletion.
    /// </summary>
    public ProcessEngine OutOfPlayProcessEngine = new ProcessEngine();

    /// <summary>
    /// Floor applied in GetSpeedSettingSpeed, so a non-structure force with a very low or NaN speed
    /// setting still moves at 3.
    /// </summary>
    public static float _minTopSpeed = 3f;
    /// <summary>
    /// Avatars carried by this force while it is out of play; AddAvatarTravellingWithUsOutOfPlay
    /// keeps entries unique and ForcePlayedMoveAvatars moves them into the spawned construct.
    /// </summary>
    public List<I_force_sMovement> avatarsTravellingWithUsOutOfPlay = new List<I_force_sMovement>();

    public SpecialSupplyResultFlag _specialSupplyResultFlag = SpecialSupplyResultFlag.None;

    public GameTime SpecialSupplyResultSetTime = new GameTime();

    public SpecialSupplyResultFlag SpecialSupplyResultFlag
    {
        get { return _specialSupplyResultFlag; }
        // Any non-zero flag stamps SpecialSupplyResultSetTime with the current time; assigning the
        // zero value leaves the previous stamp in place, so the time reflects the last non-zero
        // result.
        set
        {
            _specialSupplyResultFlag = value;
            if (value != 0)
            {
                SpecialSupplyResultSetTime.Now();
            }
        }
    }

    public BattleInfo BattleInfo { get; set; } = new BattleInfo();

    public int BattleSpawnOrder { get; set; }

    /// <summary>
    /// Last universal position seen by GetDistanceForFuelUsage; Vector3d.Zero marks that no reading
    /// has been taken, so the next call reports no distance.
    /// </summary>
    public Vector3d UniversalPositionCacheForFuelUsage = Vector3d.Zero;

    public bool IsBeingScrapped
    {
        get { return C != null && C.State == enumConstructableState.scrapping; }
    }

    /// <summary>
    /// New forces start out of play; the factory methods and the Assign and Make methods change it
    /// when they attach a construct or build a blueprint.
    /// </summary>
    public enumForceState State { get; set; } = enumForceState.OutOfPlay;

    public IForceSource Source { get; set; } = null;
    public ObjectId FactionId { get; set; }

    /// <summary>
    /// Incremented by the finalizer, so it counts Force objects the garbage collector has finalised
    /// over the process lifetime.
    /// </summary>
    public static int Collected = 0;

    /// <summary>
    /// The NoLinkage default is replaced by a fresh ObjectId in the constructor, and DuplicateForce
    /// then overwrites that with the id it is given.
    /// </summary>
    public ObjectId Id { get; set; } = ObjectId.NoLinkage;

    public Fleet Fleet { get; private set; }
    public Circ Circle { get; private set; } = new Circ();

    public ForceMothershipAndDrone MothershipAndDrone { get; private set; }

    //Positioning
    public Vector3 PositionInFleet { get; set; }

    public Vector3 IdealPositionInFleet { get; set; }

    public Quaternion RotationInFleet { get; set; }

    public Quaternion IdealRotationInFleet { get; set; }

    public IUiInstruction EnergyUiInstruction { get; private set; }

    public IUiInstruction MaterialUiInstruction { get; private set; }

    IBattleFleet IBattleForce.BattleFleet => Fleet;

    bool IBattleForce.IsSupressed => ForceManager.Instance.CanIPullForce(this) == enumForcePullPermission.suppressed;

    bool IBattleForce.IsDrone => MothershipAndDrone.IsDrone;

    void IBattleForce.PullIfAiControlled()
    {
        // The force is pulled only when its faction's eController is non-zero; with zero the force
        // is left in play.
        if (Extensions.FactionInst(FactionId).eController != 0)
        {
            ForcePlayingAndPulling.PullForce(this, PlayPullRequestSource.Game);
        }
    }

    void IBattleForce.BattleCausedScrap()
    {
        // Scraps according to state and makes a dead blueprint with no linked id; a force already
        // in Blueprint state falls through both branches and is left as it is.
        if (State == enumForceState.InPlay)
        {
            ForceScrappingSync.Instance.ScrapInPlayAndMakeDeadBlueprint(this, ObjectId.NoLinkage);
        }
        else if (State == enumForceState.OutOfPlay)
        {
            ForceScrappingSync.Instance.ScrapOutOfPlayAndMakeDeadBlueprint(this, ObjectId.NoLinkage);
        }
    }

    void IBattleForce.ResetPositionAfterBattle()
    {
        // Ideal position and rotation are turned into game-world values through the Fleet and
        // handed to AIWaypointControl, which sets the stored fleet-relative pose to match them.
        AIWaypointControl.Instance.SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(this, GetGameIdealPositionOfForce(), GetGameIdealRotationOfForce());
    }

    public ForceTravelRestrictions TravelRestrictions
    {
        get { return ZENLELIX.TravelRestrictions; }
    }

    public bool ForceCanGoOverWater
    {
        // Blueprint state lifts every travel restriction. Example: an out-of-play Land force gets
        // false here, true over land and false for airborne; an Air force gets true for all three,
        // since Air differs from both Land and Water.
        get { return TravelRestrictions != ForceTravelRestrictions.Land || State == enumForceState.Blueprint; }
    }

    public bool ForceCanGoOverLand
    {
        get { return TravelRestrictions != ForceTravelRestrictions.Water || State == enumForceState.Blueprint; }
    }

    public bool ForceCanBeAirborne
    {
        get { return TravelRestrictions == ForceTravelRestrictions.Air || State == enumForceState.Blueprint; }
    }

    /// <summary>
    /// Drone ports with no force attached are filtered out, so the sequence holds only actual drone
    /// forces.
    /// </summary>
    IEnumerable<IBattleForce> IBattleForce.DroneBattleForces => MothershipAndDrone.DronePorts.Select(t => t.Force).Where(t => t != null);

    public MainConstruct C { get; private set; }

    /// <summary>
    /// Time of the last full ZENLELIX refresh in UpdateBoundingBoxesAndGetInfo, used to throttle
    /// that refresh.
    /// </summary>
    private GameTime _lastSpecialInfoRetrival = new GameTime();

    public void ReadyCachedDesign()
    {
        // Only a source with a valid design id warms the FactionBlueprintCache; otherwise nothing
        // is done.
        if (Source != null && Source.DesignIdValid)
        {
            new FactionBlueprintCache().ReadyTheCache(Source.DesignId);
        }
    }

    public float BattleSizeMetric => ZENLELIX.AliveVolume;

    public ForceData Data { get; private set; }

    public void EnsureBlueprintSource()
    {
        // Source is rebuilt only on the main thread; from another thread the call logs an error
        // and leaves Source unchanged. Source must be non-null on the main thread.
        if (Aux.IsMainThread)
        {
            // Repairing faction designs and blueprint sources are kept; any other source type is
            // replaced by a ForceBlueprintSource built from its own blueprint, and the old type
            // name is logged.
            if (Source.Type == ForceSource.RepairingFactionDesign || Source.Type == ForceSource.Blueprint)
            {
                return;
            }

            var sourceType = (Source.Type).ToString();
            Source = new ForceBlueprintSource(Source.GetBlueprint(), Data);
            AdvLogger.LogInfo("Reloaded the blueprint for force \"" + this.Name + "\" blueprint to ForceBlueprintSource to do repairs or combat. Was " + sourceType + ".", LogOptions.AlwaysDetailSource);
        }
        else
        {
            AdvLogger.LogError("Cannot ensure blueprint source from a background thread");
        }
    }

    public ConstructableSpecialInfo ZENLELIX => Data.ZENLELIX;

    /// <summary>
    /// These bounds are in the force's local block space; UpdateBoundingBoxesAndGetInfo copies them
    /// from the live construct, and GetBoundingBox, InBoundsGlobal, GetSize and the clamp helpers
    /// read them.
    /// </summary>
    public int minx => Data.minx;

    public int miny => Data.miny;

    public int minz => Data.minz;

    public int maxx => Data.maxx;

    public int maxy => Data.maxy;

    public int maxz => Data.maxz;

    public string Name => Data.Name;

    public bool IsInPlay => State == enumForceState.InPlay;

    //Deleted forces are ignored- need to manually empty sets referring to this
    public bool Deleted { get; set; }

    /// <summary>
    /// An out-of-play or blueprint force exists until it is marked Deleted; an in-play one also
    /// needs a construct in C whose Exists is true.
    /// </summary>
    public bool Exists => !Deleted && (!IsInPlay || (C != null && C.Exists));

    private GameTime _offensiveCalc = new GameTime();
    /// <summary>
    /// Cached results for GetOffensiveStrengthMetrics and GetDefensiveStrengthMetrics; the paired
    /// GameTime fields decide when they are recomputed.
    /// </summary>
    private StrengthMetrics _ourOffensiveMetrics = new StrengthMetrics(0f, 0.0f);

    private GameTime _defensiveCalc = new GameTime();
    private StrengthMetrics _ourDefensiveMetrics = new StrengthMetrics(0f, 0.0f);

    public ControlLimitations ControlLimitations { get; set; } = ControlLimitations.None;

    /// <summary>
    /// Stamped in the constructor; TimeInExistance reads how long ago that was.
    /// </summary>
    readonly RealTime _creationTime = new RealTime();

    //To set these up properly, you must set the FactionId first, before assigning a construct or blueprint
    //Blueprint (or saved non-blueprint)
    public Force(enumConstructableTypes type)
    {
        _creationTime.Now();
        Id = new ObjectId(true);
        FoW = new ForceFoW(this);
        MothershipAndDrone = new ForceMothershipAndDrone(this);
        // FoW and MothershipAndDrone are handed this force before Data exists; Source stays null
        // until a blueprint, design or construct is assigned.
        Data = new ForceData(type);

        if (!SeltaVel.Core.Constants.Get.IsUnitTesting)
        {
            // The play dot's left click asks ForcePlayingAndPulling to play the force, and the dot
            // is shown only while ForceManager reports the force as playable.
            FriendlyDots =
                new DotSet<Force>(
                    new Dot<Force>(Id + "f", M.m<Force>(_locFile.Get("Button_PlayChar", "P", true)),
                            M.m<Force>(new ToolTip(_locFile.Get("Button_PlayThisForce_Tip", "Play this force", true), 200)))
                        {
                            OnLeftClick = (Force I) => ForcePlayingAndPulling.PlayForce(I, PlayPullRequestSource.Player),
                            IsOkayToDisplay = M.m<Force>(new Func<Force, bool>((Force I) => ForceManager.Instance.CanIPlayForce(I) == enumForcePlayPermission.OK)),
                            Colors = ColorScheme.Green,
                        }) { Range = DotRanges.VehicleTypicalRange };
        }

        // One energy and one material bar instruction per force, replaced by their CleanUp results
        // in PrepareForDeletion.
        EnergyUiInstruction = new ResourceBarUiInstruction(this, enumResourceType.energy);
        MaterialUiInstruction = new ResourceBarUiInstruction(this, enumResourceType.material);
    }

    public DotSet<Force> GetDots()
    {
        // Only the local player's own forces get the play dot; forces of every other faction get
        // null.
        if (FactionId == GAME_STATE.MyTeam)
        {
            return FriendlyDots;
        }
        return null;
    }

    public void SetLoadState(enumForceState state)
    {
        State = state;
    }

    public void SetTeam(ObjectId newFactionId, bool scuttle)
    {
        // Steps run in a fixed order: record the team in Data, update fog of war and capture the
        // source, optionally empty material, then, if the team no longer matches the fleet, drop
        // drone links before moving fleet, and finally let a live construct reconfigure its owner.
        FactionId = newFactionId;
        Data.Team = FactionId;
        if (FactionId == GAME_STATE.MyTeam)
        {
            //This is so you can capture blueprints from the enemy, such as in a jumpship spawn battle. Assume anything captured from the enemy is theirs for now. Copy the dead bits.
            if (Source != null && Source.Type == ForceSource.FactionDesign)
            {
                Source = new ForceBlueprintSource(Source.GetBlueprint(), Data);

                AdvLogger.LogEvent("Captured a vessel so setting it's blueprint type to none so it will save with changes", LogOptions.DetailSource);
            }

            //It's a rare occasion when someone surrenders rather than dies. Also, we have here to prevent resetting when just loading.
            FoW.AddAsFriendlyUnit();
        }
        else
        {
            // Leaving the local team removes the force from friendly fog-of-war handling.
            FoW.BeingDeletedOrNoLongerFriendly();
        }

        if (scuttle)
        {
            // Scuttling empties stored material by setting its quantity to zero.
            Data.Material.Quantity = 0.0;
        }

        if (Fleet != null)
        {
            if (FactionId != Fleet.FactionId)
            {
                AdvLogger.LogEvent("Force has changed team and must leave fleet", LogOptions.DetailSource);

                // Drone and mothership links are removed before FleetDistributionChangeSync moves
                // the force, and the IsDrone and IsMothership checks after each step log an error
                // if a link survived.
                if (this.MothershipAndDrone.IsDrone)
                {
                    AdvLogger.LogInfo("Before changing team we un-register ourselves as a drone", LogOptions.DetailSource);
                    this.MothershipAndDrone.MothershipLatch.Unlatch();
                }

                if (this.MothershipAndDrone.IsDrone)
                {
                    AdvLogger.LogError("We tried to un-register as a drone but it did not work");
                }

                if (this.MothershipAndDrone.IsMothership)
                {
                    this.MothershipAndDrone.RemoveAllDrones();
                }

                if (this.MothershipAndDrone.IsMothership)
                {
                    AdvLogger.LogError("We tried to un-register as a mother ship but it did not work");
                }

                // Only a non-client moves the force into a new fleet; clients skip this step.
                if (Net.NotClient)
                {
                    FleetDistributionChangeSync.Instance.MoveForceIntoNewFleetAndTakeDrones(this);
                }

                // During an active battle the force is registered again with the battle force
                // manager under its new team.
                if (BattleOrchestrator.Active)
                {
                    BattleOrchestrator.Instance.BattleForceManager.AddForce(this);
                }
            }
        }

        // A destroyed construct is skipped; a live one sets its ownership up for the new team.
        if (C != null && !C.Destroyed)
        {
            ((IOwnerRestricted)C.Owner).SetEverythingUpForTeam();
        }
    }

    public static Force DuplicateForce(Force fReference, ObjectId newId)
    {
        //just create the construct part and associate the blueprint
        Force duplicate = new Force(fReference.GetConstructableType());
        // The copy gets the same constructable type, name, spawn order and team but the given id,
        // and is returned as a dead blueprint rather than a playable force.
        duplicate.Id = newId;

        Blueprint sourceBlueprint = fReference.Source.GetBlueprint();
        // Serialising and deserialising with the same converter set gives the duplicate its own
        // Blueprint object graph, so later changes to either force's blueprint do not reach the
        // other.
        Blueprint blueprintCopy = JsonConvert.DeserializeObject<Blueprint>(JsonConvert.SerializeObject(sourceBlueprint, Formatting.None, JsonConverters.Converters), JsonConverters.Converters);

        duplicate.AssignBlueprint(blueprintCopy, false);

        //Only force blueprints need amending for construct purposes
        ZenlelixAmmender.DuplicateForce(fReference.ZENLELIX, duplicate.ZENLELIX);

        //Make the new name, same as the old name. Should it ever fail, we need to change the name. Rather than create an error message. Why not just change the name where otherwise we'd throw an error message or append c or somesuch.
        duplicate.Data.Name = fReference.Name;

        duplicate.BattleSpawnOrder = fReference.BattleSpawnOrder;
        // MakeDeadBlueprint runs before SetTeam, so the team change sees a force already in
        // Blueprint state holding a ForceBlueprintSource.
        duplicate.MakeDeadBlueprint();

        duplicate.SetTeam(fReference.FactionId, false);
        return duplicate;
    }

    public static Force CreateForceForFaction(FactionObjectId designId, ObjectId team, Vector3 localPosition, Quaternion localRotation)
    {
        //Create the force
        Force f = new Force(enumConstructableTypes.vehicle);
        // The design source is set before the team; SetDesignTakeAttributes logs an error and
        // leaves Source null if designId is null. The force has no Fleet after this call.
        f.SetDesignTakeAttributes(designId, SpawnReason.Fresh);
        f.State = enumForceState.OutOfPlay;
        f.PositionInFleet = localPosition;
        f.RotationInFleet = localRotation;
        f.SetTeam(team, false);

        //Return it
        return f;
    }

    //When about to spawn where we don't need the blueprint, set it up for them
    public static Force CreateForConstructSpawn(ObjectId team, enumConstructableTypes type)
    {
        // No source is set here, so a construct or blueprint has to be attached before
        // CheckEverythingIsOK can pass, since it fails on a null Source.
        Force f = new Force(type);
        f.SetTeam(team, false);
        return f;
    }

    //Used for load from jumpship blueprint
    public static Force CreateDeadFromBlueprint(Blueprint BP, ObjectId team)
    {
        Force f = new Force(BP.GetConstructableType());
        // ForceAllDead and the InPlay state are set before UpdateBoundingBoxesAndGetInfo;
        // MakeDeadBlueprint then sees InPlay and runs MakeOutOfPlay, which with C null only
        // changes state, syncs speed and pulls drones before the switch to Blueprint.
        f.Source = new ForcePristineBlueprintSource(BP, f.Data) { ForceAllDead = true };
        f.State = enumForceState.InPlay;
        f.UpdateBoundingBoxesAndGetInfo();
        f.MakeDeadBlueprint();
        f.SetTeam(team, false);
        return f;
    }

    public void SetDesignTakeAttributes(FactionObjectId designId, SpawnReason freshCampaignStoryMissionOrNewBuild)
    {
        //Create the blueprint object from the provided blueprint
        if (designId != null)
        {
            // An existing source is only logged and is still replaced; a null design id leaves
            // Source untouched.
            if (Source != null)
            {
                AdvLogger.LogError("My assumptions that source could not exist were incorrect!!!");
            }
            Source = new ForceFactionDesignSource(designId, Data, freshCampaignStoryMissionOrNewBuild);
        }
        else
        {
            AdvLogger.LogError("The blueprint is null!");
        }
    }

    public void SetRepairingFactionDesign(FactionObjectId designId, int aliveBlocks)
    {
        // Like SetDesignTakeAttributes but the id must also pass AppearsValid, and aliveBlocks is
        // passed to the repairing source.
        if (designId != null && designId.AppearsValid)
        {
            if (Source != null)
            {
                AdvLogger.LogError("My assumptions that source could not exist were incorrect!!!");
            }
            Source = new ForceFactionDesignRepairingSource(designId, Data, aliveBlocks);
        }
        else
        {
            AdvLogger.LogError("The Design is null, or not valid");
        }
    }

    public void AssignConstructable(MainConstruct newConstruct)
    {
        // Attaching a construct switches the source to it and marks the force in play; the refresh
        // then reads its stats, with the full refresh and bounds copy only if the throttle has
        // elapsed.
        C = newConstruct;
        Source = new ForceLiveConstructableSource(newConstruct, Data);
        State = enumForceState.InPlay;

        UpdateBoundingBoxesAndGetInfo();
    }

    public void AssignBlueprint(Blueprint BP, bool pristine)
    {
        // pristine picks ForcePristineBlueprintSource, otherwise a plain ForceBlueprintSource;
        // either way the force goes out of play without touching C.
        if (pristine)
        {
            Source = new ForcePristineBlueprintSource(BP, Data);
        }
        else
        {
            Source = new ForceBlueprintSource(BP, Data);
        }
        State = enumForceState.OutOfPlay;
    }

    public void AddToFleet(Fleet fleet)
    {
        // Keeps the force at the same world position when it changes fleet. The global position is
        // read through the old fleet if there is one, otherwise the stored local position is read
        // as relative to the new fleet. Example with identity rotations: old fleet at (100,0,0)
        // and local (10,0,0) give world (110,0,0); a new fleet at (50,0,0) stores local (60,0,0).
        var GlobalPosition = Vector3.zero;
        if (Fleet != null)
        {
            GlobalPosition = Fleet.LocalToGlobal(PositionInFleet);
        }
        else
        {
            GlobalPosition = fleet.LocalToGlobal(PositionInFleet);
        }

        if (Fleet != null)
        {
            // The old fleet is left only after its LocalToGlobal has been used, since its frame is
            // needed for the conversion above.
            Fleet.ForceLeavingFleet(this);
        }

        Fleet = fleet;
        PositionInFleet = Fleet.GlobalToLocal(GlobalPosition);
        // Ideal position and rotation are reset to the current pose so the marker is not eased
        // toward a slot from the previous fleet.
        IdealPositionInFleet = PositionInFleet;
        IdealRotationInFleet = RotationInFleet;
    }

    public void ChangeNameAndFlowDown(string newName)
    {
        // The name is cleaned before comparing, so a new name that cleans to the current one
        // changes nothing.
        newName = Strings.CleanStringFilenameNoFullStop(newName);

        if (newName == Name)
        {
            return;
        }
        Data.Name = newName;
    }

    public Vector3d GetUniversalPositionOfForce(bool allowConstruct = false)
    {
        // With allowConstruct and a live in-play construct, its SafePosition is converted through
        // the main frame; otherwise the fleet-relative game position is converted through the
        // frame of the fleet's current position. Without a fleet the result is (-1,-1,-1).
        if (Fleet != null)
        {
            if (allowConstruct && State == enumForceState.InPlay && C != null && !C.Destroyed)
            {
                return PlanetList.MainFrame.FramePositionToUniversalPosition(C.SafePosition);
            }

            return Fleet.Get_I_fleetCurrentPosition().GetGlobalPositionObject().GetFrame().FramePositionToUniversalPosition(GetGamePositionOfForce());
        }
        return new Vector3d(-1, -1, -1);
    }

    public Vector3 GetGamePositionOfForce()
    {
        if (Fleet != null)
        {
            return Fleet.LocalToGlobal(PositionInFleet);
        }
        return new Vector3(-1, -1, -1);
    }

    /// <summary>
    /// Only energy and material have procurement levels; any other resource type gets 0.
    /// </summary>
    public float GetProcurementLevel(enumResourceType type)
    {
        switch (type)
        {
            case enumResourceType.energy:

                return ZENLELIX.EnergyProcurement0to1;

            case enumResourceType.material:

                return ZENLELIX.MaterialProcurement0to1;
        }
        return 0f;
    }

    public Vector3 GetGamePositionOfForceNoY()
    {
        Vector3 ret = GetGamePositionOfForce();
        ret.y = 0;
        return ret;
    }

    FactionObjectId IMemberOfSupplyGroup.FleetId => Fleet.Id;

    /// <summary>
    /// Material and energy capacity are summed, e.g. 500 material plus 200 energy gives 700.
    /// </summary>
    float IMemberOfSupplyGroup.TotalStorageCapacity => ZENLELIX.MaterialCapacity + ZENLELIX.EnergyCapacity;

    /// <summary>
    /// Visible is set from outside; BattleInfo must also report the force as visible on the map.
    /// </summary>
    public bool IsVisible => Visible && BattleInfo.VisibleOnMap();



    public float MaterialTransmissionPerSecond
    {
        get
        {
            // Commodity production counts as transmission only while fuel production is switched
            // on; otherwise 0.
            if (ZENLELIX.FuelProductionOnOff)
            {
                return ZENLELIX.CommodityProductionPerSecondWithDamage;
            }
            return 0f;
        }
    }

    public int SupplyChainIndex => ZENLELIX.SupplyChainIndex;

    //for costs and pollution tracking, costs are done elsewhere
    public void ReportExchanges(double unitMaterialChange, double unitEnergyChange)
    {
        // Negative changes are reported as sent and positive as received, as a positive amount;
        // e.g. -5 material raises MaterialSent with 5, while a zero change raises nothing. Without
        // a live construct nothing is raised.
        if (C != null)
        {
            if (!C.Destroyed)
            {
                if (unitMaterialChange < 0)
                {
                    ((IEventsRestricted)C.Events).MaterialSent.Happened((float)-unitMaterialChange);
                }
                else if (unitMaterialChange > 0)
                {
                    ((IEventsRestricted)C.Events).MaterialReceived.Happened((float)unitMaterialChange);
                }

                if (unitEnergyChange < 0)
                {
                    ((IEventsRestricted)C.Events).EnergySent.Happened((float)-unitEnergyChange);
                }
                else if (unitEnergyChange > 0)
                {
                    ((IEventsRestricted)C.Events).EnergyReceived.Happened((float)unitEnergyChange);
                }
            }
        }
    }

    public float DistanceFromGameWorldPositionNoY(Vector3 p)
    {
        // y is zeroed so height differences do not count toward the distance.
        Vector3 dif = GetGamePositionOfForce() - p;
        dif.y = 0;
        return dif.magnitude;
    }

    public Vector3 GetGameIdealPositionOfForce()
    {
        // The ideal and rotation getters need a Fleet; unlike GetGamePositionOfForce they have no
        // no-fleet result.
        return Fleet.LocalToGlobal(IdealPositionInFleet);
    }

    public Quaternion GetGameRotationOfForce()
    {
        return Fleet.LocalRotationToGlobalRotation(RotationInFleet);
    }

    public Quaternion GetGameIdealRotationOfForce()
    {
        return Fleet.LocalRotationToGlobalRotation(IdealRotationInFleet);
    }

    public Quaternion GetGameRotationOfForceYOnly()
    {
        var rotation = GetGameRotationOfForce();
        // Keeps only the heading: the yaw from the Euler angles is rebuilt with zero pitch and
        // roll.
        return Quaternion.Euler(0, rotation.eulerAngles.y, 0);
    }

    public bool IsFlagship
    {
        get { return Fleet != null && Fleet.GetFlagship() == this; }
    }

    public void MakeFlagship()
    {
        Fleet.SetFlagship(this);
    }

    public void MakeDeadBlueprint()
    {
        // Turns the force into a dead blueprint: an in-play force is first taken out of play so
        // its construct is saved into a blueprint and destroyed, out-of-play repairs stop, every
        // block is marked DeadStart and ZENLELIX is amended. Off the main thread it logs an error
        // but still proceeds.
        if (!Aux.IsMainThread)
        {
            AdvLogger.LogError("MakeDeadBlueprint called from a background thread, not a good idea!");
        }
        if (State == enumForceState.InPlay)
        {
            AdvLogger.LogInfo(string.Format("Force {0} was in play when made into a dead blueprint- taken out of play first", Name), LogOptions.DetailSource);
            MakeOutOfPlay();
        }

        FleetForceChangeSync.Instance.StopOutOfPlayRepairs(this);
        State = enumForceState.Blueprint;
        // Wrapping the current blueprint in a fresh ForceBlueprintSource keeps that same blueprint
        // whatever the previous source type was, so the dead marking below applies to it.
        Source = new ForceBlueprintSource(Source.GetBlueprint(), Data);
        //Update the blueprint
        var BP = Source.GetBlueprint();
        BP.SetAllBlocksDeadRecursive(DeadState.DeadStart);

        ZenlelixAmmender.MakeDead(ZENLELIX);
    }

    //Attach a constructable
    public void MakeInPlay(NetworkViewID nvid)
    {
        // Spawns a construct at the force's universal position and game rotation for its faction,
        // passing the network view id through.
        C = Source.Spawn(GetUniversalPositionOfForce(), GetGameRotationOfForce(), FactionId, this, nvid);
        if (C == null)
        {
            // A failed spawn clears Source, so CheckEverythingIsOK reports false for this force
            // afterwards.
            AdvLogger.LogError("Broken file- blueprint will be deleted: " + this.Name, LogOptions.UserInformationSource);
            Source = null;
        }
        else
        {
            Source = new ForceLiveConstructableSource(C, Data);
            State = enumForceState.InPlay;

            // Drone data is updated before the loop, then each drone not yet in play is played
            // along with the mothership.
            MothershipAndDrone.UpdateDronesJustBeforeTheySpawn();

            foreach (var drone in MothershipAndDrone.AllDrones())
            {
                if (!drone.IsInPlay)
                {
                    ForcePlayingAndPulling.PlayForce(drone, PlayPullRequestSource.Game);
                }
            }
        }


    }

    public void ForcePlayedMoveAvatars()
    {
        //Move any avatars with us onto there dropship
        if (!Net.IsClient)
        {
            // Only a non-client moves avatars. A copy of the list is iterated because the leave
            // requests can change avatarsTravellingWithUsOutOfPlay while looping.
            List<I_force_sMovement> avatarTravellers = new List<I_force_sMovement>(avatarsTravellingWithUsOutOfPlay);
            foreach (I_force_sMovement a in avatarTravellers)
            {
                a.unnetworked_Server_RequestToLeaveForce();

                // Each avatar goes to the chair from GetChair if there is one, else the teleporter
                // from GetTeleporter, else into the construct itself.
                if (GetChair() != null)
                {
                    a.unnetworked_Server_RequestToEnterChair(GetChair());
                }
                else if (GetTeleporter() != null)
                {
                    a.unnetworked_Server_RequestTeleport(GetTeleporter());
                }
                else
                {
                    a.unnetworked_Server_RequestToEnterConstructable(C);
                }
            }
        }

    }

    public void MakeOutOfPlay()
    {
        if (!Aux.IsMainThread)
        {
            AdvLogger.LogError("A force has been told to go out of play from a background thread. Not a good idea");
        }

        var addTheAvatarToTheSpawnForce = false;

        // Order matters: State changes first; then with a live construct the local player's
        // position is tested against its bounds, ZENLELIX is refreshed, and the construct is
        // converted into a blueprint source before it is destroyed and C cleared.
        State = enumForceState.OutOfPlay;

        if (C != null && !C.Destroyed)
        {
            //Raytrace the MET and see if you are going to be in the construct when you turn into a force.
            if (FactionId == GAME_STATE.MyTeam)
            {
                // Only for the local team: a local player standing inside the construct's bounds
                // is put into the force once the construct is gone.
                if (C.AllBasicsRestricted.InBoundsGlobal(StaticPlayers.GetLocalPlayer_Position()))
                {
                    addTheAvatarToTheSpawnForce = true;
                }
            }

            // Both the time-critical and the full stats are taken from the construct now, since it
            // is about to be destroyed and the out-of-play force keeps using these numbers.
            ZenlelixUpdate.UpdateTimeCriticalSpecialInfo(ZENLELIX, C);
            //Calculate the special info
            ZenlelixUpdate.UpdateSpecialInfo(ZENLELIX, C);
            //Update our blueprint
            Source = new ForceBlueprintSource(Assets.Scripts.BlueprintConverter.Convert(C), Data);

            if (Net.IsClient)
            {
                // Clients start an unawaited blueprint fix keyed by this force's id, with a random
                // argument from 1000 to 4999, as Unity's integer Random.Range excludes the upper
                // bound.
                BlueprintSync.FixBlueprintAsync(Id.Id, Source.GetBlueprint(), UnityEngine.Random.Range(1000, 5000)).Forget();
            }

            //Delete YOURSELF
            C.DestroyCompletely(DestroyReason.OutOfPlay);

            C = null;
        }

        // Outside a battle the avatar is moved into the force; during a battle the force is only
        // marked withdrawn.
        if (!BattleOrchestrator.Active)
        {
            //You have to wait for the destroyed construct to remove itself from the system before you can spawn this work.
            if (addTheAvatarToTheSpawnForce)
            {
                ClientInterface.GetInterface().Get_I_world_cMovement().EnterForce(this);
            }
        }
        else
        {
            BattleInfo.Withdrawn = true;
        }

        if (Net.IsServer)
        {
            // Server side, the out-of-play speed is synced from the just-refreshed ZENLELIX top
            // speed.
            FleetForceChangeSync.Instance.ChangeForceSpeed(this, ZENLELIX.TopSpeed);
        }

        //The pull requests will need to pull empty forces.
        foreach (Force drone in MothershipAndDrone.AllDrones())
        {
            // Drones already in Blueprint state are left alone; other drones are pulled along with
            // the mothership.
            if (drone.State != enumForceState.Blueprint)
            {
                ForcePlayingAndPulling.PullForce(drone, PlayPullRequestSource.Game);
            }
        }


    }

    public static int ViewRangeCalculation(float antennas, float altitude, float antennasOffsetHeight)
    {
        // Base range grows by altitude/50 above zero or altitude/5 below it (floored at 2);
        // antennas add antennas^0.7 times the square root of effective height over 25; the total
        // is capped at 200, scaled by 0.3 and truncated. Example: 3 antennas at altitude 1000,
        // offset 0: 40 + 2.158 × 6.325 ≈ 53.65, giving 16; at altitude 0 with offset 25: 20 +
        // 2.158 ≈ 22.16, giving 6.
        if (antennas < 0f)
        {
            AdvLogger.LogError("Why are there negative antennas?");
            // Negative antenna counts are logged and treated as zero, which keeps Mathf.Pow away
            // from a negative base, where a fractional exponent yields NaN.
            antennas = 0f;
        }
        //radar		 45 at 3 antenna on the ground
        //satellites 65 at 3 antenna on 1000 altitude
        var radarRangeMetres = 0f;
        if (altitude > 0f)
        {
            radarRangeMetres = 20f + (altitude / 50);
        }
        else
        {
            // Below zero the base shrinks five times faster: altitude -50 gives 10, and -90 or
            // deeper is held at 2.
            radarRangeMetres = 20f + (altitude / 5);
            radarRangeMetres = Mathf.Max(radarRangeMetres, 2f);
        }

        //Antennas total up to give you a radar range
        var effectiveHeight = altitude + antennasOffsetHeight;
        // An effective height of zero or less adds nothing from antennas.
        if (effectiveHeight > 0f)
        {
            radarRangeMetres += Mathf.Pow(antennas, 0.7f) * Mathf.Sqrt(Mathf.Max(effectiveHeight / 25, 0f));
        }

        //New behaviour. Odd. Was 0.5 and now 0.3 with a cap of 60.
        return (int)(Mathf.Min(200f, radarRangeMetres) * 0.3f);
    }

    public static bool IsMaximumViewRange(float range)
    {
        // ViewRangeCalculation peaks at 60 (200 × 0.3) and returns whole numbers, so 60 is the
        // only result of it that passes this 59.7 test.
        if (range >= 59.7f)
        {
            return true;
        }
        return false;
    }

    public void UpdateBoundingBoxesAndGetInfo()
    {
        // Time-critical stats are refreshed from a live construct on every call; the full stats
        // and the local bounds at most once per 3.0 of _lastSpecialInfoRetrival.Since. For the
        // local team with a fleet, the fog-of-war view radius is set afterwards.
        if (C != null && !C.Destroyed)
        {
            ZenlelixUpdate.UpdateTimeCriticalSpecialInfo(ZENLELIX, C);

            //Don't do the other lots of times that often
            if (_lastSpecialInfoRetrival.Since > 3.0)
            {
                _lastSpecialInfoRetrival.Now();

                //Update blocks
                ZenlelixUpdate.UpdateSpecialInfo(ZENLELIX, C);

                // Bounds are copied from the construct so GetBoundingBox(false), InBoundsGlobal
                // and the clamp helpers keep working once the construct is gone.
                Data.minx = C.AllBasicsRestricted.minx_;
                Data.maxx = C.AllBasicsRestricted.maxx_;
                Data.miny = C.AllBasicsRestricted.miny_;
                Data.maxy = C.AllBasicsRestricted.maxy_;
                Data.minz = C.AllBasicsRestricted.minz_;
                Data.maxz = C.AllBasicsRestricted.maxz_;
            }
        }


        if (FactionId == GAME_STATE.MyTeam)
        {
            if (Fleet != null)
            {
                var altitude = GetGamePositionOfForce().y;
                if (State == enumForceState.Blueprint)
                {
                    // A dead blueprint sees nothing; otherwise the radius comes from altitude and
                    // antennas, and reaching the maximum reports the achievement.
                    FoW.ViewRadiusInTiles = 0;
                }
                else
                {
                    FoW.ViewRadiusInTiles = ViewRangeCalculation(ZENLELIX.Antennas, altitude, ZENLELIX.AntennaHeight);

                    if (IsMaximumViewRange(FoW.ViewRadiusInTiles))
                    {
                        FtdAchievementAndStatListener.Instance.MaximumRadarRangeAchieved();
                    }
                }
            }
        }
    }

    public void FixedUpdateMoveMarkers()
    {
        // Per-tick update of the stored markers: repairing blueprints return to out of play, NaN
        // positions reset, campaign enemies in play outside battle are pulled when allowed, and
        // non-drone blueprint or out-of-play forces are adjusted for terrain and eased toward
        // their ideal pose.
        if (Deleted) return;

        //Heal if the repair mode is on and state is broken blueprint
        if (ZENLELIX.RepairMode == RepairMode.Repairing)
        {
            // Setting RepairMode to Repairing, as MakeDead does, is what brings a Blueprint force
            // back to OutOfPlay here.
            if (State == enumForceState.Blueprint)
            {
                State = enumForceState.OutOfPlay;
            }
        }

        //To make yourself reevaluate if you are like this
        if (float.IsNaN(PositionInFleet.x))
        {
            // A NaN in any single axis resets the whole position to the fleet origin, e.g. (NaN,
            // 5, 3) becomes (0, 0, 0).
            PositionInFleet = Vector3.zero;
        }
        if (float.IsNaN(PositionInFleet.y))
        {
            PositionInFleet = Vector3.zero;
        }
        if (float.IsNaN(PositionInFleet.z))
        {
            PositionInFleet = Vector3.zero;
        }

        if (FactionId != GAME_STATE.MyTeam)
        {
            // The pull happens only in a campaign outside the world editor, only while no battle
            // runs, and only when ForceManager permits it.
            if (InstanceSpecification.i.Header.IsAnyCampaign && !(GAME_STATE.GetGameType() == enumGameType.worldeditor))
            {
                if (!BattleOrchestrator.Active)
                {
                    //Force that haven't been played who are enemies.. Can they even be and are not in play? We've got a peaceful mission?

                    if (State == enumForceState.InPlay)
                    {
                        if (ForceManager.Instance.CanIPullForce(this) == enumForcePullPermission.OK)
                        {
                            ForcePlayingAndPulling.PullForce(this, PlayPullRequestSource.Game);
                        }
                    }
                }
            }
        }

        // Drones are skipped here, so their stored markers are not moved by this method.
        if (!MothershipAndDrone.IsDrone)
        {
            //If out of play, you have to adjust your altitude for terrain. Such a pain with the special cases.
            if ((State == enumForceState.Blueprint) || (State == enumForceState.OutOfPlay && GetConstructableType() != enumConstructableTypes.structure))
            {
                // Out-of-play structures are not adjusted, but blueprints are, structures
                // included; the adjustment uses the damage-scaled GetMaxAltitudeNow.
                Vector3 pos = GetGamePositionOfForce();
                var adj = ForceFunctions.OutOfPlayForceAltitudeAdjustmentForTerrainAndMaxAltitude(TravelRestrictions, pos, State == enumForceState.Blueprint, GetMaxAltitudeNow());
                PositionInFleet = new Vector3(PositionInFleet.x, PositionInFleet.y + adj, PositionInFleet.z);

                if (!ForceCanBeAirborne)
                {
                    //Check we are not above the ideal position- and move it up to the surface if it is.
                    adj = ForceFunctions.OutOfPlayForceAltitudeAdjustmentForTerrainAndMaxAltitude(TravelRestrictions, GetGameIdealPositionOfForce(), State == enumForceState.Blueprint, 0);
                    IdealPositionInFleet = new Vector3(IdealPositionInFleet.x, IdealPositionInFleet.y + adj, IdealPositionInFleet.z);
                }

                if (!IsFlagship)
                {
                    //Smooth out ideal position and rotation
                    PositionInFleet += MoveAToB.MoveAToBAtSpeed(PositionInFleet, IdealPositionInFleet, GetSpeedNow());

                    RotationInFleet = Quaternion.Slerp(RotationInFleet, IdealRotationInFleet, 1f * GameTimer.Instance.FixedDeltaTimeCache);
                }
                else
                {
                    // The flagship's ideal is forced to the fleet's local origin and identity
                    // rotation, and it is eased there the same way.
                    IdealPositionInFleet = Vector3.zero;
                    IdealRotationInFleet = Quaternion.identity;
                    PositionInFleet += MoveAToB.MoveAToBAtSpeed(PositionInFleet, IdealPositionInFleet, GetSpeedNow());

                    if (SeltaVel.Core.Constants.Get.IsUnitTesting)
                    {
                        RotationInFleet = QuaternionExtensions.Slerp(RotationInFleet, IdealRotationInFleet, 1f * GameTimer.Instance.FixedDeltaTimeCache);
                    }
                    else
                    {
                        RotationInFleet = Quaternion.Slerp(RotationInFleet, IdealRotationInFleet, 1f * GameTimer.Instance.FixedDeltaTimeCache);
                    }
                }
            }
        }
    }


    public void FixedUpdateMoveMarkersWhenInPlay()
    {
        if (Deleted) return;

        //Just move yourself to where your construct is (removed the smoothing)
        if (State == enumForceState.InPlay)
        {
            // In play, the stored markers mirror the construct, so both Fleet and C must be set;
            // structures also pin their ideal pose to the current one so nothing eases them
            // elsewhere.
            PositionInFleet = Fleet.GlobalToLocal(C.GetPositionForForce());
            RotationInFleet = Fleet.GlobalRotationToLocalRotation(C.SafeRotation);
            if (GetConstructableType() == enumConstructableTypes.structure)
            {
                IdealPositionInFleet = PositionInFleet;
                IdealRotationInFleet = RotationInFleet;
            }
        }
    }

    public float GetSpeedSettingSpeed()
    {
        // Blueprints use a fixed campaign speed and structures 0; other types take the larger of 3
        // and the speed setting.
        if (State == enumForceState.Blueprint)
        {
            return CampaignConstants.BlueprintSpeed;
        }

        if (Data.constructableType != enumConstructableTypes.structure)
        {
            if (ZENLELIX != null)
            {
                // Unity's Mathf.Max returns the second argument when the comparison fails, so a
                // NaN speed setting comes through as NaN; the next line swaps that for the 3
                // floor.
                var rtrn = Mathf.Max(_minTopSpeed, ZENLELIX.SpeedSettingSpeed);

                rtrn = rtrn.NanToNewValue(_minTopSpeed);

                return rtrn;
            }
            // A null ZENLELIX is logged and the minimum speed is used.
            AdvLogger.LogError("ZENLELIX is null for this force");
            return _minTopSpeed;
        }
        return 0f; //structures spawned through fleets
    }

    public float GetSpeedNow()
    {
        if (State == enumForceState.Blueprint)
        {
            return CampaignConstants.BlueprintSpeed;
        }

        // Speed scales with repair state, with the repair factor floored at 0.2; e.g. a setting of
        // 10 at 10% repair gives 10 × 0.2 = 2, and at 50% gives 5.
        return GetSpeedSettingSpeed() * Mathf.Max(0.2f, ZENLELIX.StateOfRepairAccountingForExtraDamage);
    }

    public float GetDistanceFromFleet()
    {
        // Distance from the fleet's local origin.
        return PositionInFleet.magnitude;
    }

    public void SetPositionInFleetViaGlobalPosition(Vector3 gp)
    {
        PositionInFleet = Fleet.GlobalToLocal(gp);
    }

    public void SetPositionInFleetViaGlobalPosition(Vector3 gp, Quaternion gr)
    {
        PositionInFleet = Fleet.GlobalToLocal(gp);
        RotationInFleet = Fleet.GlobalRotationToLocalRotation(gr);
    }

    public void SetIdealPositionAndRotationInFleetViaGlobalPositionAnRotation(Vector3 gp, Quaternion gr)
    {
        //Move clicked places too far away
        if (Data.constructableType != enumConstructableTypes.structure || State == enumForceState.Blueprint)
        {
            // The target is clamped to within forceMaxDistanceFromFleet of the fleet's current
            // position before being made local; structures in play cannot be moved and only log.
            var frameVec = Fleet.Get_I_fleetCurrentPosition().GetPosition();
            gp = gp.UpperLimitOnDistance(frameVec, CampaignConstants.forceMaxDistanceFromFleet);

            IdealPositionInFleet = Fleet.GlobalToLocal(gp);
            IdealRotationInFleet = Fleet.GlobalRotationToLocalRotation(gr);
        }
        else
        {
            AdvLogger.LogInfo("Tried to issue a move order to a structure!", LogOptions.Loud);
        }
    }

    public void SetIdealPositionAndRotationInFleet(Vector3 lp, Quaternion lr)
    {
        if (Data.constructableType != enumConstructableTypes.structure || State == enumForceState.Blueprint)
        {
            IdealRotationInFleet = lr;

            // The point is already local here, so the limit is measured from the local origin,
            // which is the fleet's position.
            lp = lp.UpperLimitOnDistance(Vector3.zero, CampaignConstants.forceMaxDistanceFromFleet);
            IdealPositionInFleet = lp;
        }
        else
        {
            AdvLogger.LogInfo("Tried to issue a rotation order to a structure!", LogOptions.Loud);
        }
    }

    public Vector3 LocalToGlobal(Vector3i lp)
    {
        // Force-local conversions use the force's game pose, itself derived from the fleet;
        // GlobalToLocal below is their inverse.
        return GetGamePositionOfForce() + GetGameRotationOfForce() * (Vector3)lp;
    }

    public Vector3 LocalToGlobal(Vector3 lp)
    {
        return GetGamePositionOfForce() + GetGameRotationOfForce() * lp;
    }

    public Vector3 GlobalToLocal(Vector3 gp)
    {
        return Quaternion.Inverse(GetGameRotationOfForce()) * (gp - GetGamePositionOfForce());
    }

    public BoundingBox GetBoundingBox(bool allowC = true)
    {
        // With allowC and a live construct, the construct's own pose and bounds are used;
        // otherwise the stored bounds are placed at the force's game pose.
        if (C != null && !C.Destroyed && allowC)
            return new BoundingBox(C.SafePosition, C.SafeRotation, C.AllBasicsRestricted.minx_, C.AllBasicsRestricted.miny_,
                C.AllBasicsRestricted.minz_, C.AllBasicsRestricted.maxx_, C.AllBasicsRestricted.maxy_, C.AllBasicsRestricted.maxz_);
        return new BoundingBox(GetGamePositionOfForce(), GetGameRotationOfForce(), minx, miny, minz, maxx, maxy, maxz);
    }

    public BoundingBox GetBoundingBoxUniversal()
    {
        return new BoundingBox(GetUniversalPositionOfForce().ToSingle(), GetGameRotationOfForce(), minx, miny, minz,
            maxx, maxy, maxz);
    }

    public bool GetOrderedBoundingBoxUniversal(out BoundingBox box)
    {
        // Looping orders give no box; otherwise the box is placed where the force would sit at the
        // last route point, by applying its ideal fleet offset to that point's universal pose. An
        // empty route also returns false.
        if (Fleet.Get_I_fleetOrders().Orders.IsLoop)
        {
            //Always move loop formation the same way
            box = null;
            return false;
        }

        var ord = Fleet.Get_I_fleetOrders().Orders.Route.LastOrDefault();
        if (ord != null)
        {
            Vector3d pos = ord.Point.UniversalTransform.UniversalPosition;
            Quaternion rotation = ord.Point.UniversalTransform.UniversalRotation;

            Vector3d gip = Transforms.LocalToGlobal(IdealPositionInFleet, pos, rotation);
            Quaternion gir = Transforms.LocalRotationToGlobalRotation(IdealRotationInFleet, rotation);

            box = new BoundingBox(gip.ToSingle(), gir, minx, miny, minz, maxx, maxy, maxz);
            return true;
        }

        box = null;
        return false;
    }

    public Vector3 GlobalIntoLocal_Limit_ReturnToGlobal(Vector3 gp)
    {
        // Each axis is clamped to the local bounds, e.g. local (50, -3, 2) with x in -10..10, y in
        // 0..5 and z in 0..4 becomes (10, 0, 2) before conversion back to world.
        Vector3 localPosition = GlobalToLocal(gp);
        localPosition.x = Mathf.Min(localPosition.x, maxx);
        localPosition.x = Mathf.Max(localPosition.x, minx);
        localPosition.y = Mathf.Min(localPosition.y, maxy);
        localPosition.y = Mathf.Max(localPosition.y, miny);
        localPosition.z = Mathf.Min(localPosition.z, maxz);
        localPosition.z = Mathf.Max(localPosition.z, minz);

        gp = LocalToGlobal(localPosition);

        return gp;
    }

    public Vector3 GlobalIntoLocal_LimitVertical_ReturnToGlobal(Vector3 gp)
    {
        Vector3 localPosition = GlobalToLocal(gp);
        localPosition.x = Mathf.Min(localPosition.x, maxx);
        localPosition.x = Mathf.Max(localPosition.x, minx);
        // This variant sets y to 0 instead of clamping it, so the result sits at the force's local
        // height origin.
        localPosition.y = 0;
        localPosition.z = Mathf.Min(localPosition.z, maxz);
        localPosition.z = Mathf.Max(localPosition.z, minz);

        gp = LocalToGlobal(localPosition);

        return gp;
    }

    public Vector3 GetSize()
    {
        // Extent in blocks along each local axis, e.g. minx -5 and maxx 5 give 10.
        return new Vector3(maxx - minx, maxy - miny, maxz - minz);
    }

    public Vector3 GlobalIntoLocal_LimitVertical_ReturnToGlobal(Vector3 gp, Transform TToUse)
    {
        // Same vertical clamp as above, but through the given Transform instead of the force's own
        // pose.
        Vector3 localPosition = TToUse.InverseTransformPoint(gp);
        localPosition.x = Mathf.Min(localPosition.x, maxx);
        localPosition.x = Mathf.Max(localPosition.x, minx);
        localPosition.y = 0;
        localPosition.z = Mathf.Min(localPosition.z, maxz);
        localPosition.z = Mathf.Max(localPosition.z, minz);

        gp = TToUse.TransformPoint(localPosition);

        return gp;
    }

    public bool CheckEverythingIsOK()
    {
        // Checks in order: an in-play force whose construct is gone clears C and fails; then a
        // missing source, a deleted fleet, no fleet, and a source that reports itself invalid each
        // fail. True is returned only when all pass.
        if (State == enumForceState.InPlay)
        {
            if (C == null || C.Destroyed)
            {
                C = null;
                return false;
            }
        }
        if (Source == null)
        {
            AdvLogger.LogEvent("It appears this force was never properly initiated, and will be deleted. Probably as never assigned a constructable", LogOptions.DetailSource);
            return false;
        }
        if (Fleet != null)
        {
            if (Fleet.Deleted)
            {
                AdvLogger.LogError("Our (" + Name + ") fleet (" + Fleet.Name + ") was deleted. Usually a force is deleted before the fleet is deleted.", LogOptions.UserInformationSource);
                return false;
            }
        }
        else if (Fleet == null)
        {
            AdvLogger.LogError("A force " + Name + " was found with no fleet. Deleting it.", LogOptions.UserInformationSource);
            return false;
        }
        if (!Source.CheckIsValid())
        {
            AdvLogger.LogEvent(string.Format("{0} reports invalid for {1}. Force will be deleted.", Source.Type, Data.Name), LogOptions.UserInformationSource);
            return false;
        }

        return true;
    }

    public void PrepareForDeletion(bool deleteConstructableToo)
    {
        // Deleted is set first so the FixedUpdate methods return early from then on; drones are
        // released before MakeOutOfPlay, which otherwise pulls its non-blueprint drones.
        Deleted = true;

        MothershipAndDrone.RemoveAllDrones();

        if (deleteConstructableToo)
        {
            if (State == enumForceState.InPlay)
            {
                // Only a live in-play construct is taken out of play, which saves it into a
                // blueprint and destroys it.
                if (C != null && C.Exists)
                {
                    MakeOutOfPlay();
                }
            }
        }

        if (Fleet != null)
        {
            Fleet.ForceLeavingFleet(this);
        }

        if (FoW != null)
        {
            FoW.BeingDeletedOrNoLongerFriendly();
            FoW = FoW.CleanUp();
        }


        // After the fleet and fog of war are let go, the remaining helpers are released and each
        // field is replaced by its CleanUp result.
        C = null;

        MothershipAndDrone.CleanUp();
        avatarsTravellingWithUsOutOfPlay.Clear();
        FriendlyDots = FriendlyDots?.CleanUp();
        Source?.CleanUp();
        OutOfPlayProcessEngine = OutOfPlayProcessEngine?.CleanUp();
        Data = Data.CleanUp();
        Fleet = null;
        EnergyUiInstruction = EnergyUiInstruction.CleanUp();
        MaterialUiInstruction = MaterialUiInstruction.CleanUp();
    }

    ~Force()
    {
        // The finalizer only counts; nothing is released here.
        Collected += 1;
    }

    public WorldSpecificationFactionDesign GetDesignReference()
    {
        // Returns null when Source is null.
        return Source?.GetFactionDesign();
    }

    public Vector3 GetWaypointToMoveTo()
    {
        // Non-flagships head for their ideal slot; the flagship asks the fleet's current order for
        // the next universal waypoint from its position, passing 50f, and converts it to the main
        // frame.
        if (!IsFlagship)
        {
            //Drone, go to where you are
            return GetGameIdealPositionOfForce();
        }
        else
        {
            Order<IUniversalTransformReturn, UniversalTransform, AuxPacket> orderTmp;
            Fleet.Get_I_fleetOrders().Orders.GetOrder(out orderTmp);

            Vector3d route = orderTmp.ReturnNextUniversalWaypoint(GetUniversalPositionOfForce(), 50f, out _);
            return PlanetList.MainFrame.UniversalPositionToFramePosition(route);
        }
    }

    public string GetStatsString()
    {
        // Uses the speed setting and the undamaged max altitude rather than the damage-scaled
        // values.
        return _locFile.Format("Return_SpeedAltitude", "{0}m/s. {1}m", GetSpeedSettingSpeed().R0(), GetMaxAltitude().R0());
    }

    private float GetMaxAltitude()
    {
        // Blueprints use a fixed campaign altitude; a null ZENLELIX is logged and gives 0.
        if (State == enumForceState.Blueprint)
        {
            return CampaignConstants.BlueprintAltitude;
        }
        if (ZENLELIX != null)
        {
            return ZENLELIX.MaxAltitude;
        }
        AdvLogger.LogError("ZENLELIX is null for this force");
        return 0f;
    }

    public float GetMaxAltitudeNow()
    {
        if (State == enumForceState.Blueprint)
        {
            return CampaignConstants.BlueprintAltitude;
        }

        // Max altitude scales with repair state with no floor, e.g. 500 at 40% repair gives 200.
        return GetMaxAltitude() * this.ZENLELIX.StateOfRepairAccountingForExtraDamage;
    }

    public void TeleportingToThisForce()
    {
        I_All_cInterface ifc = ClientInterface.GetInterface();
        // In play the first chair is preferred, then the first teleporter, then the construct
        // itself, so C must be set while in play; out of play the avatar enters the force.
        if (State == enumForceState.InPlay)
        {
            //Find the chair or teleport pad and go there. If it's not there, go to the construct
            if (C.iBlockTypeStorage.ChairStore.Count > 0)
            {
                Chair c = C.iBlockTypeStorage.ChairStore.Blocks[0];

                ifc.Get_I_world_cMovement().EnterChair(c);
            }

            else if (C.iBlockTypeStorage.AvatarTeleporterStore.Count > 0)
            {
                ifc.Get_I_world_cMovement().RequestTeleport(C.iBlockTypeStorage.AvatarTeleporterStore.Blocks[0]);
            }
            else
            {
                ifc.Get_I_world_cMovement().EnterConstructable(C);
            }
        }
        else
        {
            ifc.Get_I_world_cMovement().EnterForce(this);
        }
    }

    public enumWarpOptions GetWarpOptions()
    {
        // Uses the same priority as TeleportingToThisForce, but is gated by the instance's warp
        // setting and Exists, and dead blueprints get none.
        if (InstanceSpecification.i.Header.CommonSettings.WarpAbility == WarpAbility.Off)
        {
            return enumWarpOptions.none;
        }

        if (!Exists)
        {
            return enumWarpOptions.none;
        }

        if (State == enumForceState.InPlay)
        {
            if (C.iBlockTypeStorage.ChairStore.Count > 0)
            {
                return enumWarpOptions.chair;
            }
            else if (C.iBlockTypeStorage.AvatarTeleporterStore.Count > 0)
            {
                return enumWarpOptions.teleporter;
            }
            else
            {
                return enumWarpOptions.constructable;
            }
        }
        //Go to our stored coordinates.
        else if (State == enumForceState.OutOfPlay)
        {
            return enumWarpOptions.force;
        }


        return enumWarpOptions.none;
    }

    public Chair GetChair()
    {
        Chair c = null;
        // Null when there is no construct; GetTeleporter below works the same way.
        if (C != null)
        {
            c = C.iBlockTypeStorage.ChairStore.GetWithMod(0);
        }
        return c;
    }

    public TeleportPad GetTeleporter()
    {
        TeleportPad tp = null;
        if (C != null)
        {
            tp = C.iBlockTypeStorage.AvatarTeleporterStore.GetWithMod(0);
        }
        return tp;
    }

    public Vector3 GetAvatarHoldLocation()
    {
        // Avatars carried with an out-of-play force are placed 15 above its game position.
        Vector3 ret = GetGamePositionOfForce() + Vector3.up * 15f;
        return ret;
    }

    public void AddAvatarTravellingWithUsOutOfPlay(I_force_sMovement instance)
    {
        // Adding an avatar already in the list does nothing, and removing one not in it does
        // nothing.
        if (!avatarsTravellingWithUsOutOfPlay.Contains(instance))
        {
            avatarsTravellingWithUsOutOfPlay.Add(instance);
        }
    }

    public void RemoveAvatarTravellingWithUsOutOfPlay(I_force_sMovement instance)
    {
        if (avatarsTravellingWithUsOutOfPlay.Contains(instance))
        {
            avatarsTravellingWithUsOutOfPlay.Remove(instance);
        }
    }

    public string GetNameWithStatusColored(bool showState = false)
    {
        var ret = "";
        var flags = "";
        // Status tags come first, then the name, then red repair text below full repair, then
        // state text when showState is true; e.g. a damaged flagship gives the flagship tag, the
        // name and the red repair string.
        if (IsFlagship)
        {
            flags += _locFile.Get("String_Flagship", "<color=grey><i>[flagship]</i></color>", true);
        }
        if (MothershipAndDrone.IsDrone)
        {
            flags += _locFile.Get("String_Drone", "<color=grey><i>[drone]</i></color>", true);
        }
        if (MothershipAndDrone.IsMothership)
        {
            flags += _locFile.Get("String_Mothership]", "<color=grey><i>[mothership]</i></color>", true);
        }

        ret = flags + Name;

        if (ZENLELIX.StateOfRepairAccountingForExtraDamage < 1f)
        {
            ret = ret + "<color=red>[" + ZENLELIX.StateOfRepairString() + "]</color>";
        }
        if (showState)
        {
            if (State == enumForceState.Blueprint)
            {
                ret += _locFile.Get("String_DeadBlueprint", "<color=grey><i> [dead blueprint]</i></color>", true);
            }
            else if (State == enumForceState.OutOfPlay)
            {
                ret += _locFile.Get("String_OutOfPlay", "<color=grey><i> [out of play]</i></color>", true);
            }
        }
        return ret;
    }

    public enumConstructableTypes GetConstructableType()
    {
        // An unknown type only warns; the value is still returned.
        if (Data.constructableType == enumConstructableTypes.unknown)
        {
            AdvLogger.LogWarning("Constructable type is unknown- check for error handling in the receiver!", LogOptions.Loud);
        }
        return Data.constructableType;
    }

    public ProTip GetToolTip()
    {
        StringBuilder ret = new StringBuilder();
        // Text covers name, volume, cost, speed, altitude for flyers, production, engines,
        // movement costs and the fleet objective, so Fleet must be set.
        ret.Append(GetNameWithStatusColored(true)).AppendLine();
        ret.Append(_locFile.Format("String_Volume", " -Volume: <b>{0}</b>m³", ZENLELIX.AliveVolume.R0())).AppendLine();
        ret.AppendFormat(_locFile.Format("String_Cost", " -Cost: <b>{0}</b> materials", Source.GetResourceCost(ValueQueryType.AliveSub).Material.R0())).AppendLine();

        ret.Append(_locFile.Format("String_Speed", " -Speed: <b>{0}</b>m/s", GetSpeedNow().R0())).AppendLine();

        if (ForceCanBeAirborne)
        {
            ret.Append(_locFile.Format("String_Altitude", " -Altitude: <b>{0}</b>m of <b>{1}</b>m", GetGamePositionOfForce().y.R0(), GetMaxAltitudeNow().R0())).AppendLine();
        }



        var minus = " -";
        ret.AppendLine();

        if (C != null)
        {
            if (ZenlelixUpdate.CheckIfIgnoreCertainCalcsDueToBeingDeadSpawn(C))
            {
                ret.AppendLine(_locFile.Get("String_Recalculation", "<color=red>Recalculation of stats below is disabled until repairs completed</color>", true));
                ret.AppendLine();
            }
        }

        ret.AppendLine(_locFile.Get("String_ProductionAndGeneration", "<color=yellow><i>Production and generation:</i></color>", true));


        if (ProcessEngineUiHelp.HarvestingDescription(ZENLELIX, OutOfPlayProcessEngine, 1f, out var hrvstPart))
        {
            ret.AppendLine(minus + hrvstPart);
        }
        if (ProcessEngineUiHelp.TurbinePowerDescription(ZENLELIX, OutOfPlayProcessEngine, out var turbPart))
        {
            ret.AppendLine(minus + turbPart);
        }
        if (ProcessEngineUiHelp.CjeGeneratorDescription(ZENLELIX, OutOfPlayProcessEngine, out var cjePart))
        {
            ret.AppendLine(minus + cjePart);
        }
        if (ProcessEngineUiHelp.RtgGenerationDescription(ZENLELIX, OutOfPlayProcessEngine, out var rtgPart))
        {
            ret.AppendLine(minus + rtgPart);
        }
        if (ProcessEngineUiHelp.FuelGenerationDescription(ZENLELIX, OutOfPlayProcessEngine, out var fuelPart))
        {
            ret.AppendLine(minus + fuelPart);
        }

        ret.AppendLine();
        ret.AppendLine(_locFile.Get("String_Engines", "<color=yellow><i>Engines:</i></color>", true));

        if (ProcessEngineUiHelp.FuelEngineDescription(ZENLELIX, OutOfPlayProcessEngine, out var engPart))
        {
            ret.AppendLine(minus + engPart);
        }
        if (ProcessEngineUiHelp.SteamEngineDescription(ZENLELIX, OutOfPlayProcessEngine, out engPart))
        {
            ret.AppendLine(minus + engPart);
        }
        if (ProcessEngineUiHelp.ElectricEngineDescription(ZENLELIX, OutOfPlayProcessEngine, out engPart))
        {
            ret.AppendLine(minus + engPart);
        }
        if (ProcessEngineUiHelp.CjeGeneratorEngineDescription(ZENLELIX, OutOfPlayProcessEngine, out engPart))
        {
            ret.AppendLine(minus + engPart);
        }

        ret.AppendLine();
        ret.AppendLine(_locFile.Get("String_MovementCosts", "<color=yellow><i>Movement costs:</i></color>", true));

        ret.AppendLine(ProcessEngineUiHelp.MovementCosts(ZENLELIX, OutOfPlayProcessEngine));

        if (!String.IsNullOrEmpty(Fleet.DescriptionOfObjective))
        {
            ret.AppendLine(Fleet.DescriptionOfObjective);
        }


        if (Debug.isDebugBuild)
        {
            ret.AppendLine(_locFile.Format("String_Id", @"ID {0}", Id.Id));
        }

        var proTipOne = new ProTip();

        // The local team, or anyone when enemy bars are enabled, gets the text plus resource bars;
        // others get a wider text-only tip with resource levels appended.
        if (FactionId == GAME_STATE.MyTeam || ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().ShowResourcesBarsForEnemies)
        {
            int width = (int)new ScaledSizing(350f, default(Dimension)).Pixels;
            int barWidth = (int)new ScaledSizing(180f, default(Dimension)).Pixels;
            proTipOne.Add(new ProTipSegment_TextAdjustable(width, ret.ToString()));
            // Bars are added only for capacities above zero, which keeps Bar's number / maximum
            // from dividing by zero.
            if (ZENLELIX.MaterialCapacity > 0f)
            {
                proTipOne.Add(Bar(barWidth, ZENLELIX.Material, ZENLELIX.MaterialCapacity, _locFile.Get("String_MaterialOf", "Material {0} of {1}", true), ResourceParameters.GetColor(enumResourceType.material)));
            }
            if (ZENLELIX.EnergyCapacity > 0f)
            {
                proTipOne.Add(Bar(barWidth, ZENLELIX.Energy, ZENLELIX.EnergyCapacity, _locFile.Get("String_EnergyOf", "Energy {0} of {1}", true), ResourceParameters.GetColor(enumResourceType.energy)));
            }
        }
        else
        {
            ret.Append(ParseResourceLevelsForDisplay());

            int width = (int)new ScaledSizing(550f, default(Dimension)).Pixels;
            proTipOne.Add(new ProTipSegment_TextAdjustable(width, ret.ToString()));
        }

        return proTipOne;
    }

    ProTipSegment_BarWithTextOnIt Bar(int width, float number, float maximum, string stringFormat, Color color)
    {
        // Fill is number / maximum, e.g. 250 material of 1000 fills 0.25, and the format string
        // gets both rounded values.
        var rtrn = new ProTipSegment_BarWithTextOnIt(width, string.Format(stringFormat, number.R0().ToLargeReadable(), maximum.R0().ToLargeReadable()), number / maximum, true);
        rtrn.FilledTint = color;
        rtrn.FilledTextTint = Color.black;
        return rtrn;
    }

    public string ParseResourceLevelsForDisplay()
    {
        return GameConstants.ParseResourceLevelsForDisplay(ZENLELIX.Material, ZENLELIX.Energy);
    }

    //Only set for the inplay used for the out of bounds check and encourage on return
    public bool InBoundsGlobal(Vector3 gp)
    {
        // Minimum bounds are inclusive and maximum exclusive, so with minx -5 and maxx 5 a local x
        // of -5 is inside and 5 is outside.
        Vector3 localPosition = GlobalToLocal(gp);
        return !(localPosition.x < minx || localPosition.y < miny || localPosition.z < minz ||
                 localPosition.x >= maxx || localPosition.y >= maxy || localPosition.z >= maxz);
    }

    //Search through your blocks and look for a Mainframe
    public bool AreYouTargettingThisForce(Force f)
    {
        // Only the first mainframe's primary target is checked, compared by construct.
        if (C != null && !C.Destroyed)
        {
            if (C.iBlockTypeStorage.MainframeStore.Count > 0)
            {

                AiNode n = C.iBlockTypeStorage.MainframeStore.Blocks[0].Node;
                if (n.targetManager.TargetExists)
                {
                    if (n.targetManager.GetPrimaryTarget().C == f.C)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public Force GetAITarget()
    {
        if (C != null && !C.Destroyed)
        {
            if (C.iBlockTypeStorage.MainframeStore.Count > 0)
            {
                AiNode n = C.iBlockTypeStorage.MainframeStore.Blocks[0].Node;
                if (n.targetManager.TargetExists)
                {
                    var t = n.targetManager.GetPrimaryTarget();
                    // Only constructable targets are mapped back to their Force; any other target
                    // gives null.
                    if (t.C.GetTargetableType() == enumTargetableType.Constructable)
                    {
                        return (t.C as MainConstruct).GetForce();
                    }
                }
            }
        }
        return null;
    }

    public void AssignTargetToAI(Force f)
    {
        if (C != null && !C.Destroyed)
        {
            if (C.iBlockTypeStorage.MainframeStore.Count > 0)
            {
                // A mainframe must exist; the target is then prioritised through AITargetControl.
                AITargetControl.Instance.MakePrioritisedTarget(C, f.C);
            }
        }
    }

    public bool IsOnlyForceInFleet()
    {
        // Counts every force in the fleet, drones included.
        return Fleet.ForceCount == 1;
    }

    public bool IsOnlyNonDroneForceInFleet()
    {
        // True only when this force is not a drone and is the only non-drone in its fleet.
        var countNonDrones = Fleet.forces.Count(t => !t.MothershipAndDrone.IsDrone);
        if (!MothershipAndDrone.IsDrone && countNonDrones == 1)
        {
            return true;
        }

        return false;
    }

    //Used to determine which waypoints to show and if they are related to the force or the faction. Patrol and WarOrder movements are instead stored on the  main frame as they are shared across the team
    public ForceWaypointSystem GetWaypointSystem()
    {
        // Order matters: Blueprint is checked before structure, so a structure blueprint still
        // uses FleetMove; a live construct with any heavy-patrol mainframe reports Patrol even if
        // another is in fleet move.
        if (State == enumForceState.Blueprint)
        {
            return ForceWaypointSystem.FleetMove;
        }

        if (GetConstructableType() == enumConstructableTypes.structure)
        {
            return ForceWaypointSystem.None;
        }

        if (State == enumForceState.OutOfPlay)
        {
            return ForceWaypointSystem.FleetMove;
        }

        if (C != null)
        {
            if (((IMainInteractionsRestricted)C.Interaction).IsAnyMainframeInMode(MovementType.heavyPatrol))
            {
                return ForceWaypointSystem.Patrol;
            }

            if (((IMainInteractionsRestricted)C.Interaction).IsAnyMainframeInMode(MovementType.fleetMove))
            {
                return ForceWaypointSystem.FleetMove;
            }
        }
        return ForceWaypointSystem.None;
    }

    public AiNode GetAIInPatrolMode()
    {
        if (C != null)
        {
            return ((IMainInteractionsRestricted)C.Interaction).GetAIInMode(MovementType.heavyPatrol);
        }
        return null;
    }

    public AiNode GetAIInFleetMoveMode()
    {
        if (C != null)
        {
            return ((IMainInteractionsRestricted)C.Interaction).GetAIInMode(MovementType.fleetMove);
        }
        return null;
    }

    public Vector3 GetSouthmostPointBelowCentre()
    {
        // Keeps the force position's x and y and takes the lowest z among it and the four box
        // centre corners, with the box built from the stored bounds.
        var ret = GetGamePositionOfForce();
        var box = GetBoundingBox(false);
        ret.z = Mathf.Min(ret.z, box.GlobalFrontCentreLeft.z);
        ret.z = Mathf.Min(ret.z, box.GlobalFrontCentreRight.z);
        ret.z = Mathf.Min(ret.z, box.GlobalBackCentreLeft.z);
        ret.z = Mathf.Min(ret.z, box.GlobalBackCentreRight.z);
        return ret;
    }

    public Vector3 GetSouthEastMostPoint()
    {
        // Like the method above but minimises x too; x and z are minimised independently, so the
        // point need not be a box corner.
        var ret = GetGamePositionOfForce();
        var box = GetBoundingBox(false);

        var frontLeft = box.GlobalFrontCentreLeft;
        var frontRight = box.GlobalFrontCentreRight;
        var backLeft = box.GlobalBackCentreLeft;
        var backRight = box.GlobalBackCentreRight;

        ret.z = Mathf.Min(ret.z, frontLeft.z);
        ret.z = Mathf.Min(ret.z, frontRight.z);
        ret.z = Mathf.Min(ret.z, backLeft.z);
        ret.z = Mathf.Min(ret.z, backRight.z);
        ret.x = Mathf.Min(ret.x, frontLeft.x);
        ret.x = Mathf.Min(ret.x, frontRight.x);
        ret.x = Mathf.Min(ret.x, backLeft.x);
        ret.x = Mathf.Min(ret.x, backRight.x);
        return ret;
    }

    public ForceFoW FoW { get; private set; }

    public bool Visible { get; set; }

    public void MakeDead()
    {
        // Unlike MakeDeadBlueprint, State is left as it is. Faction-design sources become a
        // repairing source with zero alive blocks; other sources get ZENLELIX amended and every
        // block of a fresh blueprint source set to DeadStart.
        if (Source.Type == ForceSource.FactionDesign || Source.Type == ForceSource.RepairingFactionDesign)
        {
            Source = new ForceFactionDesignRepairingSource(Source.DesignId, Data, 0);
        }
        else
        {
            ZenlelixAmmender.MakeDead(ZENLELIX);
            Source = new ForceBlueprintSource(Source.GetBlueprint(), Data);
            //Update the blueprint
            var BP = Source.GetBlueprint();
            BP.SetAllBlocksDeadRecursive(DeadState.DeadStart);
        }

        // Repairing mode is what FixedUpdateMoveMarkers uses to bring a Blueprint force back out
        // of play.
        ZENLELIX.RepairMode = RepairMode.Repairing;
    }

    public double GetDistanceForFuelUsage()
    {
        // Distance travelled since the previous call; the first call after the cache is zero
        // returns 0 and only stores the position, e.g. (0,0,100) then (0,0,130) reports 30.
        Vector3d nextPos = GetUniversalPositionOfForce();
        var distance = 0d;
        if (UniversalPositionCacheForFuelUsage != Vector3d.Zero)
        {
            distance = (nextPos - UniversalPositionCacheForFuelUsage).magnitude;
        }

        UniversalPositionCacheForFuelUsage = nextPos;
        return distance;
    }

    protected List<IResourceStore> GetNearbyAllyResourceStores(float distance = 1000f)
    {
        // Stores of same-faction forces other than this one within distance (inclusive, 1000 by
        // default), ordered nearest first by the SortedList key.
        var list = new SortedList<float, IResourceStore>();
        foreach (var force in ForceManager.Instance.forces)
        {
            if (force.Id == Id || force.FactionId != FactionId)
            {
                continue;
            }
            var currDistance = (force.GetGamePositionOfForce() - GetGamePositionOfForce()).magnitude;
            if (currDistance <= distance)
            {
                list.Add(currDistance, force.GetResourceStore());
            }
        }
        return list.Values.ToList();
    }


    public SupplyType SupplyGroup => ZENLELIX.SupplyType;

    public IResourceStore GetResourceStore()
    {
        return Data.ResourceStore;
    }

    public IResourceStore ResourceStore => Data.ResourceStore;

    public IResourcePacket Material => Data.Material;

    public IResourcePacket Energy => Data.Energy;

    public StrengthMetrics GetOffensiveStrengthMetrics()
    {
        // Recomputed when more than 1 has passed on the GameTime since the last calculation; calls
        // in between return the cached metrics.
        if (_offensiveCalc.Since > 1f)
        {
            _offensiveCalc.Now();
            StrengthTypeEvaluation.GetForceOffensiveStrength(this, out _ourOffensiveMetrics);
        }
        return _ourOffensiveMetrics;
    }

    float IOffscreenBattleForce.TopSpeed => GetSpeedNow();
    float IOffscreenBattleForce.MaxAltitude => GetMaxAltitudeNow();

    /// <summary>
    /// Material cost of the alive blocks only.
    /// </summary>
    float IOffscreenBattleForce.MaterialCostOfBlueprint => Source.GetResourceCost(ValueQueryType.AliveSub).Material;

    float IOffscreenBattleForce.ExtraDamage { get => ZENLELIX.ExtraDamage; set => ZENLELIX.ExtraDamage = value; }
    float IOffscreenBattleForce.StateOfRepairAccountingForExtraDamage => ZENLELIX.StateOfRepairAccountingForExtraDamage;

    /// <summary>
    /// Alive-block material cost plus the material currently stored.
    /// </summary>
    float IOffscreenBattleForce.MaterialCostPlusMaterials => Source.GetResourceCost(ValueQueryType.AliveSub).Material + Data.Material.fQuantity;

    float IOffscreenBattleForce.EffectiveHealthPerMaterial => ZENLELIX.EffectiveHealthPerMaterial;

    public StrengthMetrics GetDefensiveStrengthMetrics()
    {
        if (_defensiveCalc.Since > 1f)
        {
            _defensiveCalc.Now();
            StrengthTypeEvaluation.GetForceDefensiveStrength(this, out _ourDefensiveMetrics);
        }
        return _ourDefensiveMetrics;
    }

    /// <summary>
    /// Clustering uses the game position widened to double.
    /// </summary>
    public Vector3d ClusteringPosition => (Vector3d)GetGamePositionOfForce();

    public double GetSquareClusterDistance(IMemberOfSupplyGroup other)
    {
        return CampaignConstants.SquareDistanceForForceSupply(this, other);
    }

    public int TimeInExistance()
    {
        // Whole units of RealTime.Since since construction, truncated.
        return (int)_creationTime.Since;
    }
}
