/*
 * Collects static loaders for assets used while the game runs, each bound to a path under
 * R_Gameplay. Callers read the fields directly. None of them is readonly, so reassigning one
 * changes it for every user.
 */
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Planets.Instances.Markers;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Effects.Loot;
using SeltaVel.Effects.Pools.Distortions;
using SeltaVel.Effects.Shields;
using SeltaVel.Ftd.Obscuration_System;


/// <summary>
/// The R gameplay class is used to store references to the resources prepared by unity that will be used when running the game itself
/// </summary>
public class R_Gameplay
{
    /// <summary>
    /// Several paths here contain spaces, such as "Player Name" and "Loot beam". They are passed
    /// exactly as written.
    /// </summary>
    public static ComponentLoader<PlayerName> PlayerName = new ComponentLoader<PlayerName>("R_Gameplay/Player Name");

    /// <summary>
    /// Both material loaders pass true as their second argument, matching the other material
    /// loaders.
    /// </summary>
    public static MaterialLoader FoWMaterial = new MaterialLoader("R_Gameplay/FoWProShaderMat", true);

    public static MaterialLoader BuildMarkerMaterial = new MaterialLoader("R_Gameplay/BuildMarkerMaterial", true);

    public static ComponentLoader<ResourceZone> ResourceZone = new ComponentLoader<ResourceZone>("R_Gameplay/Resource Zone");

    public static ComponentLoader<WarpGate> WarpGate = new ComponentLoader<WarpGate>("R_Gameplay/WarpGate");

    public static GameObjectLoader TutorialMarker = new GameObjectLoader("R_Gameplay/TutorialMarker");

    public static GameObjectLoader SyncMarker = new GameObjectLoader("R_Gameplay/SyncMarker");

    public static ComponentLoader<SmokeVolume> SmokeVolume = new ComponentLoader<SmokeVolume>("R_Gameplay/SmokeVolume");
		
    public static ComponentLoader<LootBeam> LootBeam = new ComponentLoader<LootBeam>("R_Gameplay/Loot beam");
		
    public static ComponentLoader<SyntheticTarget> SyntheticTarget = new ComponentLoader<SyntheticTarget>("R_Gameplay/Synthetic Target");

    public static ComponentLoader<BuildMarker> BuildMarker = new ComponentLoader<BuildMarker>("R_Gameplay/BuildMarker");

    public static ComponentLoader<MagicMarker> MagicMarker = new ComponentLoader<MagicMarker>("R_Gameplay/MagicMarker");

    /// <summary>
    /// The ring and the flare share the InGameMarker component type but load different assets, so
    /// callers choose the look by choosing the field.
    /// </summary>
    public static ComponentLoader<InGameMarker> InGameMarkerRing = new ComponentLoader<InGameMarker>("R_Gameplay/in game marker");

    public static ComponentLoader<InGameMarker> InGameMarkerFlare = new ComponentLoader<InGameMarker>("R_Gameplay/in game marker flare");
		
    public static ComponentLoader<EmpBlast> EmpBlast = new ComponentLoader<EmpBlast>("R_Gameplay/EMP Blast");
		
    /// <summary>
    /// Departure and arrival likewise share DistortSphereStandalone but point at separate assets.
    /// </summary>
    public static ComponentLoader<DistortSphereStandalone> WarpDriveDepartEffect = new ComponentLoader<DistortSphereStandalone>("R_Gameplay/warp drive depart effect");
    public static ComponentLoader<DistortSphereStandalone> WarpDriveArriveEffect = new ComponentLoader<DistortSphereStandalone>("R_Gameplay/warp drive arrive effect");
		
    public static ComponentLoader<Shield> BattleShield = new ComponentLoader<Shield>("R_Gameplay/BattleShield");

    /// <summary>
    /// The friction material put on the collider of every terrain tile.
    /// </summary>
    public static LoaderSimple<UnityEngine.PhysicMaterial> TerrainFriction = new LoaderSimple<UnityEngine.PhysicMaterial>("R_Gameplay/TerrainFriction");
}
