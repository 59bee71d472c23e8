using Assets.Scripts;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

/// <summary>
/// Source of a spawnable force; the spawn instruction can be overridden.
/// </summary>
public interface IForceSource
{
    SpawnInstructions OverrideSpawnInstruction { get; set; }

    /// <summary>
    /// Spawns construct. Blueprint and Drone use GetBlueprint to load the appropriate blue print and pass it into the more advance spawn method.
    /// </summary>
	MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid);

	/// <summary>
	/// Used by the blueprint and drone sources to obtain what Spawn loads.
	/// </summary>
	Blueprint GetBlueprint();

    ForceSource Type { get; }

    ResourcePacket GetResourceCost(ValueQueryType queryType);

    FactionObjectId DesignId { get; set; }
    int ExternalIndex { get; set; }
    /// <summary>
    /// Check this before relying on DesignId.
    /// </summary>
    bool DesignIdValid { get; }

    WorldSpecificationFactionDesign GetFactionDesign();
    void CleanUp();
    bool CheckIsValid();
}
