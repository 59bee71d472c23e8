/*
 * Sets up and enters a fresh adventure as a mode change. PriorToChange resets the timer and game
 * state. AwakeFromChange then builds a default planet instance, rewrites InstanceSpecification.i
 * into an adventure through AdjustInstanceToBeANewAdventure, loads it, and resets pathfinding and
 * terrain work. The raft spawn point, its force, the adventure header and the craft-destroyed
 * condition all share PrimaryForceId. GetUnusedAdventureSlot supplies a free adventure save entry.
 */
using System.Linq;
using SeltaVel.Common.Modes;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.HandyFlags;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Pathfinding.Grids;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public class NewAdventureStuff : ModeChangeSequence
{
    /// <summary>
    /// Loaded once in the static constructor and shared by all instances. Each lookup here passes a
    /// key and default English text.
    /// </summary>
    public static ILocFile _locFile;
    /// <summary>
    /// Set to 1234 in the static constructor. The spawn point, the flagship force, i.Adventure and
    /// the craft-destroyed condition all read it, so changing it in one place alone would break
    /// their link.
    /// </summary>
    public static ObjectId PrimaryForceId;

    public string Name { get; set; }

    /// <summary>
    /// Becomes the instance header Id through new ObjectId(saveSlot), so slot 3 gives ObjectId 3.
    /// </summary>
    public int SaveSlot { get; set; }

    static NewAdventureStuff()
    {
        PrimaryForceId = new ObjectId(1234);
        _locFile = Loc.GetFile("Menu_NewAdventureStuff");
    }

    public NewAdventureStuff()
    {
        this.Name = "New Adventure";
    }

    public override void PriorToChange()
    {
        GameTimer.Instance.Reset();
        GAME_STATE.SetGameType(enumGameType.instance);
        GAME_STATE.DeleteGameStateFile();
    }

    public override void AwakeFromChange()
    {
        A.LogCustomEvent(EventName.STARTED_NEW_ADVENTURE);
        // Runs before the edit below, which works on InstanceSpecification.i.
        Planet.i.SetupADefaultInstance();

        AdjustInstanceToBeANewAdventure(InstanceSpecification.i, this.Name, this.SaveSlot);

        // Loaded after the edits so that the load sees the adventure settings. Null is passed
        // here, where NewGameLaunchOptions passes its own custom code module.
        PlanetInstanceLoad.LoadInstance(SpawnReason.Fresh, null);

        AdventureStuffSingleAndMulti();
    }

    /// <summary>
    /// Holds no instance state, so it is static and can be called without a NewAdventureStuff
    /// object.
    /// </summary>
    public static void AdventureStuffSingleAndMulti()
    {
        PathfindingGridManager.Instance.Reset();
        HandyFlag.CareAboutTerrainHeight = false;
        TerrainJobHandler.Instance.Reset();
    }

    public override void StartFromChange()
    {
    }

    /// <summary>
    /// Overwrites the header settings, the first faction, its spawn point, fleet and flagship
    /// force, a detection setting, a starting resource zone and two fail conditions. It requires at
    /// least one faction in i.Factions.Factions and a design named exactly "adventure raft" in that
    /// faction's spec; otherwise the indexing or design.Id throws.
    /// </summary>
    public static void AdjustInstanceToBeANewAdventure(
      InstanceSpecification i,
      string name,
      int saveSlot)
    {
        i.Header.Type = SeltaVel.Ftd.Planets.Instances.Headers.InstanceType.Adventure;
        i.Header.Name.ScrapableEnglish = name;
        i.Header.Id = new ObjectId(saveSlot);
        i.Header.CommonSettings.FogOfWarType = SeltaVel.Ftd.Planets.Instances.Headers.FogOfWarType.None;
        i.Header.CommonSettings.BlueprintSpawningOptions = SeltaVel.Ftd.Planets.Instances.Headers.BlueprintSpawningOptions.PrecachedOnlyDamaged;
        i.Header.CommonSettings.DesignerOptions = SeltaVel.Ftd.Planets.Instances.Headers.DesignerOptions.Off;
        i.Header.CommonSettings.ConstructableCleanUpSettings = new SeltaVel.Ftd.Planets.Instances.Headers.ConstructableCleanUpSettings();
        i.Header.CommonSettings.ConstructableCleanUp = SeltaVel.Ftd.Planets.Instances.Headers.ConstructableCleanUp.Ai;
        i.Header.CommonSettings.AccessToMap = SeltaVel.Ftd.Planets.Instances.Headers.AccessToMap.Disabled;
        i.Header.CommonSettings.AccessToThirdPersonView = SeltaVel.Ftd.Planets.Instances.Headers.AccessToThirdPersonView.Disabled;
        i.Header.CommonSettings.WarpAbility = SeltaVel.Ftd.Planets.Instances.Headers.WarpAbility.Off;
        i.Header.CommonSettings.HeartStoneRequirement = SeltaVel.Ftd.Planets.Instances.Headers.HeartStoneRequirement.Standard;
        i.Header.CommonSettings.BuildBarRules = SeltaVel.Ftd.Planets.Instances.Headers.BuildBarRules.Off;
        i.Header.CommonSettings.MaterialCapType = SeltaVel.Ftd.Planets.Instances.Headers.MaterialCapType.Off;
        i.Header.CommonSettings.DisplayRelationshipMatrix = false;
        i.Header.CommonSettings.ResourcePointAllowance = 1000f;
        // Index 0 is treated as the player's faction for every setting below, including both fail
        // conditions.
        InstanceFaction faction = i.Factions.Factions[0];
        faction.eController = FactionController.None;
        faction.ResourceStore.Material.SetQuantity(1000.0);
        InstanceSpawnPoint spawnPoint = faction.Players.AddSpawnPoint(new InstanceSpawnPoint());
        // The spawn point sits at height 50 over the origin. It is tied to PrimaryForceId with a
        // Force reference frame and is set to reuse Always.
        spawnPoint.Position = new Vector3d(0.0, 50.0, 0.0);
        spawnPoint.ForceId = PrimaryForceId;
        spawnPoint.ReferenceFrame = SpawnPointReference.Force;
        spawnPoint.Reuse = SpawnReuse.Always;
        spawnPoint.Name = _locFile.Get("String_On", "On the raft", true);
        spawnPoint.Description = _locFile.Get("String_On", "On the raft", true);
        // FirstOrDefault gives null when no design has this exact, case-sensitive name, and
        // design.Id below then throws a NullReferenceException.
        WorldSpecificationFactionDesign design = faction.FactionSpec.Designs.Designs.FirstOrDefault(t => t.Name == "adventure raft");
        WorldStateFleet worldStateFleet = faction.Fleets.AddFleetEditor(new WorldStateFleet());
        worldStateFleet.Name = _locFile.Get("String_Adventure", "Adventure", true);
        worldStateFleet.eNameSource = enumNameSource.custom;
        worldStateFleet.Position = new Vector3d(0.0, 0.0, 0.0);
        worldStateFleet.Rotation = Quaternion.identity;
        worldStateFleet.Id.ObjectId.Id = 1523;
        // The design is applied before the Id is overwritten with PrimaryForceId, and the force
        // takes the design's name.
        WorldStateForce forceEditor = worldStateFleet.AddForce(new WorldStateForce());
        forceEditor.ChangeDesignId(FactionSpecifications.i, design.Id);
        forceEditor.Id = PrimaryForceId;
        forceEditor.Name = design.Name;
        forceEditor.State = enumForceState.InPlay;
        forceEditor.Mandate = enumForceMandate.prescribed;
        forceEditor.IsFlagship = true;
        forceEditor.ExpectedSource = ForceSource.FactionDesign;
        i.Adventure.PrimaryForceId = PrimaryForceId;
        // Both Modified and Value are set, so the attribute is marked as changed and holds a value
        // of 0.
        GameConfigAttribute att = i.GameConfiguration.GetAttribute<SeltaVel.PlayerProfiles.AutomaticDetectionAccuracyAttribute>();
        att.Modified = true;
        att.Value = 0.0f;
        // Same coordinates as the spawn point, with a 10000 material reserve.
        Vector3d location = new Vector3d(0.0, 50.0, 0.0);
        MapResourceZone mapResourceZone = i.ResourceZones.AddNew(location);
        mapResourceZone.Material.ReserveAmount = 10000.0;
        mapResourceZone.Name.ScrapableEnglish = "Starting zone";
        mapResourceZone.Description.ScrapableEnglish = "God speed to you";
        FullCondition playerDeadCondition = new FullCondition();
        i.VictoryConditions.AddFullCondition(playerDeadCondition);
        // Fails the adventure for faction 0 when its player dies.
        playerDeadCondition.Settings.ConditionType = enumConditionType.playerdead;
        playerDeadCondition.Header.FactionAffected = faction.Id;
        playerDeadCondition.Header.PassFail = SeltaVel.Core.Enumerations.enumPassFail.Fail;
        playerDeadCondition.Header.OneLiner.ScrapableEnglish = "You died and your adventure came to an end";
        playerDeadCondition.Header.PassFailDescription.ScrapableEnglish = "You died and your adventure came to an end";
        FullCondition craftDestroyedCondition = new FullCondition();
        i.VictoryConditions.AddFullCondition(craftDestroyedCondition);
        // Uses forcehealthbelow with threshold 0 on the same force the player spawns on.
        craftDestroyedCondition.Settings.ConditionType = enumConditionType.forcehealthbelow;
        craftDestroyedCondition.Settings.FirstArguement = 0.0f;
        craftDestroyedCondition.Settings.ForceId = PrimaryForceId;
        craftDestroyedCondition.Header.FactionAffected = faction.Id;
        craftDestroyedCondition.Header.PassFail = SeltaVel.Core.Enumerations.enumPassFail.Fail;
        craftDestroyedCondition.Header.OneLiner.ScrapableEnglish = "Your adventure craft was destroyed and your adventure came to an end";
        craftDestroyedCondition.Header.PassFailDescription.ScrapableEnglish = "Your adventure craft was destroyed and your adventure came to an end";
    }

    /// <summary>
    /// Builds a new holder on each call, fills it with the adventure save names for Planet.i.File,
    /// and returns the Saves entry at FirstEmptySlot.
    /// </summary>
    public static CampaignSaveInfo GetUnusedAdventureSlot()
    {
        CampaignSaveInfoHolder campaignSaveInfoHolder = new CampaignSaveInfoHolder();
        campaignSaveInfoHolder.GetSaveNames(Planet.i.File, SaveFileType.Adventure);
        CampaignSaveInfo campaignSaveInfo = campaignSaveInfoHolder.Saves[campaignSaveInfoHolder.FirstEmptySlot];
        return campaignSaveInfo;
    }
}
