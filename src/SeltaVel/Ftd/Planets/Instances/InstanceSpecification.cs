/*
 * Holds the full definition of one planet instance as a bundle of parts: header, progression,
 * resource zones, territory, factions, victory conditions, events, markers, game constants,
 * adventure and material replenishment. The static field i holds the instance currently in use,
 * and a teardown registered by the static constructor clears it between test runs. After a load,
 * PostLoadInitiate has to run to link territory and factions to the planet's factions and to build
 * the custom code object from the header's script name. Other methods clone the instance, rescale
 * positions to new map dimensions, pull in changes from the stored definition, and strip personal
 * data before a planet is saved.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Instances.Adventure;
using SeltaVel.Ftd.Planets.Instances.CustomCode;
using SeltaVel.Ftd.Planets.Instances.Events;
using SeltaVel.Ftd.Planets.Instances.Factions;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.MaterialReplenishment;
using SeltaVel.Ftd.Planets.Instances.Markers;
using SeltaVel.Ftd.Planets.Instances.Progression;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using SeltaVel.Ftd.Planets.Instances.Territory;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Modding.Helper;
using SeltaVel.PlayerProfiles;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace SeltaVel.Ftd.Planets.Instances
{
  [Serializable]
  public class InstanceSpecification
  {
    /// <summary>
    /// Current instance, assigned by loaders such as the map editor load. It is static and ignored
    /// by JSON, so it never goes into saved data.
    /// </summary>
    [JsonIgnore]
    public static InstanceSpecification i;
    /// <summary>
    /// Built at runtime from the header's script name by PostLoadInitiate or DeepCopy. It is
    /// excluded from both serializers, and it stays null when no script name is set.
    /// </summary>
    [NonSerialized]
    [JsonIgnore]
    public IInstanceCustomCode CustomCodeObject = (IInstanceCustomCode) null;

    /// <summary>
    /// Registering with the General teardown phase makes test resets call TearDown, so the static
    /// instance does not carry over from one test to the next.
    /// </summary>
    static InstanceSpecification()
    {
      TestTearDown.RegisterForStaticReset(TeardownPhase.General, new Action(InstanceSpecification.TearDown));
    }

    /// <summary>
    /// Drops the current instance's references to its parts and then clears i. It returns at once
    /// when no instance is set.
    /// </summary>
    private static void TearDown()
    {
      if (InstanceSpecification.i == null)
        return;
      InstanceSpecification.i.Header = (InstanceHeader) null;
      InstanceSpecification.i.Progression = (InstanceProgression) null;
      InstanceSpecification.i.ResourceZones = (ResourceZoneSpecification) null;
      InstanceSpecification.i.Territory = (InstanceTerritory) null;
      InstanceSpecification.i.VictoryConditions = (InstanceVictoryConditions) null;
      InstanceSpecification.i.EventSystem = (Events.InstanceEvents) null;
      InstanceSpecification.i.MarkerSystem = (InstanceMarkers) null;
      InstanceSpecification.i.GameConfiguration = (GameConstantsConfiguration) null;
      InstanceSpecification.i.Adventure = (InstanceAdventure) null;
      InstanceSpecification.i.MaterialReplenishment = (InstanceMaterialReplenishment) null;
      InstanceSpecification.i = (InstanceSpecification) null;
    }

    public InstanceHeader Header { get; set; }

    public InstanceProgression Progression { get; set; }

    public ResourceZoneSpecification ResourceZones { get; set; }

    public InstanceTerritory Territory { get; set; }

    public InstanceFactions Factions { get; set; }

    public InstanceVictoryConditions VictoryConditions { get; set; }

    public Events.InstanceEvents EventSystem { get; set; }

    public InstanceMarkers MarkerSystem { get; set; }

    public GameConstantsConfiguration GameConfiguration { get; set; }

    public InstanceAdventure Adventure { get; set; }

    public InstanceMaterialReplenishment MaterialReplenishment { get; set; }

    /// <summary>
    /// Every part starts as a fresh object, so a new specification has no null parts. When
    /// Newtonsoft uses this constructor during a JSON load, these defaults stay in place for any
    /// property the data leaves out.
    /// </summary>
    public InstanceSpecification()
    {
      this.Header = new InstanceHeader();
      this.Progression = new InstanceProgression();
      this.ResourceZones = new ResourceZoneSpecification();
      this.Territory = new InstanceTerritory();
      this.Factions = new InstanceFactions();
      this.VictoryConditions = new InstanceVictoryConditions();
      this.EventSystem = new Events.InstanceEvents();
      this.MarkerSystem = new InstanceMarkers();
      this.GameConfiguration = new GameConstantsConfiguration();
      this.Adventure = new InstanceAdventure();
      this.MaterialReplenishment = new InstanceMaterialReplenishment();
    }

    /// <summary>
    /// Stores the id and type that UpdateWithPotentialChangesToInstanceDefinition later uses to
    /// find this instance's stored definition on the planet.
    /// </summary>
    public void InsertIntoSpecification(ObjectId id, InstanceType type)
    {
      this.Header.Id = id;
      this.Header.SetType(type);
    }

    /// <summary>
    /// Builds an empty instance: the type is None, every board section of the planet's world starts
    /// unowned, and default faction entries come from the planet's faction list.
    /// </summary>
    public void GenerateBlankInstance(Planet planet)
    {
      this.Header.Type = InstanceType.None;
      this.Territory.SetAllUnowned(planet.World.BoardLayout);
      this.Factions.SetUpDefaultFactionInstances(planet.Factions);
    }

    /// <summary>
    /// Territory and factions are initialised against the planet's factions before the header,
    /// which receives this specification and the load state. The custom code object is built only
    /// when none exists, so one already set, for example by DeepCopy, is kept. Returns this so a
    /// call can be chained.
    /// </summary>
    public InstanceSpecification PostLoadInitiate(
      Planet thePlanet,
      PostLoadInitiateType loadedState)
    {
      this.Territory.PostLoadInitiate(thePlanet.Factions);
      this.Factions.PostLoadInitiate(thePlanet.Factions, loadedState);
      this.GameConfiguration.PostLoadInitiate();
      this.ResourceZones.PostLoadInitiate();
      this.Header.PostLoadInitiate(this, loadedState);
      this.Progression.PostLoadInitiate();
      if (this.CustomCodeObject == null)
        this.CustomCodeObject = this.ConstructCustomCodeObject();
      return this;
    }

    public IInstanceCustomCode ConstructCustomCodeObject()
    {
      // A null or empty script name gives no custom code object. Otherwise the mod helper
      // constructs the named class as IInstanceCustomCode, with BlankCustomCode as its second type
      // argument.
      return string.IsNullOrEmpty(this.Header.CommonSettings.CustomScriptName) ? (IInstanceCustomCode) null : SeltaVel.Modding.Helper.Helper.ConstructModClass<IInstanceCustomCode, BlankCustomCode>(this.Header.CommonSettings.CustomScriptName);
    }

    /// <summary>
    /// Finds the stored definition on Planet.i by this instance's type and then its id, and returns
    /// without changes if either lookup fails. Resource zones and the header then take changes from
    /// that definition, and victory conditions are patched against it.
    /// </summary>
    public void UpdateWithPotentialChangesToInstanceDefinition()
    {
      InstanceSpecifications byType = Planet.i.GetInstancesByType(this.Header.Type);
      if (byType == null)
        return;
      InstanceSpecification instance = byType.GetInstance(this.Header.Id);
      if (instance == null)
        return;
      this.ResourceZones.UpdateWithPotentialChangesToInstanceDefinition(instance.ResourceZones);
      this.Header.UpdateWithPotentialChangesToInstanceDefinition(instance.Header);
      this.VictoryConditions.PatchConditions(instance);
    }

    public InstanceSpecification DeepCopy()
    {
      // The constructor first creates default parts, and the initializer then replaces them with
      // copies of this instance's parts.
      InstanceSpecification instanceSpecification = new InstanceSpecification()
      {
        Header = this.Header.DeepCopy(),
        Progression = this.Progression.DeepCopy(),
        ResourceZones = this.ResourceZones.DeepCopy(),
        Territory = this.Territory.DeepCopy(),
        Factions = this.Factions.DeepCopy(),
        VictoryConditions = this.VictoryConditions.DeepCopy(),
        EventSystem = this.EventSystem.DeepCopy(),
        MarkerSystem = this.MarkerSystem.DeepCopy(),
        GameConfiguration = this.GameConfiguration.DeepCopy(),
        Adventure = this.Adventure.DeepCopy()
      };
      // Custom code state moves as serialised data: the source writes its settings into a
      // MiscDataSerialisation through PriorToSave, and a new object, built from the copied
      // header's script name, reads them through SyncSettings.
      if (this.CustomCodeObject != null)
      {
        instanceSpecification.CustomCodeObject = instanceSpecification.ConstructCustomCodeObject();
        MiscDataSerialisation miscData = new MiscDataSerialisation();
        this.CustomCodeObject.PriorToSave(miscData);
        instanceSpecification.CustomCodeObject.SyncSettings(miscData);
      }
      return instanceSpecification;
    }

    public ObjectId GetFirstActivePlayerFactionId(bool forceASelection = false)
    {
      InstanceFaction activePlayerFaction = this.GetFirstActivePlayerFaction(forceASelection);
      // Gives ObjectId.NoLinkage when no faction is found, so callers get an id and never a null.
      return activePlayerFaction != null ? activePlayerFaction.Id : ObjectId.NoLinkage;
    }

    /// <summary>
    /// Picks the first present human faction. When forced and none exists, falls back to the first
    /// faction of this instance; null if it has no factions.
    /// </summary>
    public InstanceFaction GetFirstActivePlayerFaction(bool forceASelection = false)
    {
      InstanceFaction firstActivePlayerFaction = this.Factions.Factions.FirstOrDefault<InstanceFaction>((Func<InstanceFaction, bool>) (F => F.eController == FactionController.None && F.Role == FactionRoleInInstance.Present));
      // Example: for factions [AI-controlled Present, uncontrolled Absent], no faction matches.
      // Without forcing the result is null; with forcing it is the AI faction, because it comes
      // first.
      if (forceASelection && firstActivePlayerFaction == null)
        firstActivePlayerFaction = this.Factions.Factions.FirstOrDefault<InstanceFaction>();
      return firstActivePlayerFaction;
    }

    public ObjectId GetFirstActiveNonPlayerFaction()
    {
      // The opposite test to the player pick: the first Present faction that has any controller.
      // It gives NoLinkage when no faction matches.
      InstanceFaction instanceFaction = this.Factions.Factions.FirstOrDefault<InstanceFaction>((Func<InstanceFaction, bool>) (F => F.eController != FactionController.None && F.Role == FactionRoleInInstance.Present));
      return instanceFaction != null ? instanceFaction.Id : ObjectId.NoLinkage;
    }

    /// <summary>
    /// East-west scales x and north-south scales z, and y is never changed. Example: a zone at
    /// x=1000, z=2000 scaled by 2 and 0.5 moves to x=2000, z=1000. The board section counts are
    /// used only to resample territory.
    /// </summary>
    public void ApplyNewDimensionScaleFactor(
      float EastWest,
      float NorthSouth,
      int newEastWestBSCount,
      int newNorthSouthBSCount)
    {
      foreach (MapResourceZone zone in this.ResourceZones.Zones)
      {
        Vector3d worldPosition = zone.WorldPosition;
        worldPosition.x *= (double) EastWest;
        worldPosition.z *= (double) NorthSouth;
        zone.SetViaUniversePosition(worldPosition);
      }
      foreach (InstanceFaction faction in this.Factions.Factions)
      {
        foreach (WorldStateFleet fleet in faction.Fleets.Fleets)
          fleet.Position = new Vector3d(fleet.Position.x * (double) EastWest, fleet.Position.y, fleet.Position.z * (double) NorthSouth);
        foreach (InstanceSpawnPoint spawnPoint in faction.Players.SpawnPoints)
        {
          // Only spawn points placed by world position are moved. Spawn points in other reference
          // frames keep their stored coordinates.
          if (spawnPoint.ReferenceFrame == SpawnPointReference.WorldPosition)
            spawnPoint.Position = new Vector3d(spawnPoint.Position.x * (double) EastWest, spawnPoint.Position.y, spawnPoint.Position.z * (double) NorthSouth);
        }
      }
      // The header's reference frame gets the same x and z scaling as zones, fleets and spawn
      // points.
      this.Header.CommonSettings.ReferenceFrame = new Vector3d(this.Header.CommonSettings.ReferenceFrame.x * (double) EastWest, this.Header.CommonSettings.ReferenceFrame.y, this.Header.CommonSettings.ReferenceFrame.z * (double) NorthSouth);
      this.Territory.InterpolateOurData(newEastWestBSCount, newNorthSouthBSCount);
    }

    public void RemovePersonalDataWhenSavingPlanet()
    {
      this.Progression.RemovePersonalDataWhenSavingPlanet();
      this.EventSystem.RemoveAllPersonalDataWhenSavingPlanet();
      this.ResourceZones.RemoveAllPersonalDataWhenSavingPlanet();
      this.Factions.RemoveAllPersonalDataWhenSavingPlanet();
      // Victory conditions are patched last, with this specification as the source, after the
      // other parts have had their personal data removed.
      this.VictoryConditions.PatchConditions(this);
    }
  }
}
