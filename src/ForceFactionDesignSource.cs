/*
 * Force source that refers to a faction design by id instead of holding a blueprint. The
 * constructor copies the design's name, bounds and type into ForceData and sets up its ZENLELIX
 * state according to the spawn reason. Later calls look the design up again each time:
 * GetBlueprint loads a fresh blueprint and GetResourceCost reads the design's stored cost.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

public class ForceFactionDesignSource : AbstractForceSource
{
	public override bool CheckIsValid()
	{
		return this.DesignIdValid;
	}

	public ForceFactionDesignSource(FactionObjectId id, ForceData data, SpawnReason freshCampaignOrStoryMissionOrNewBuild) : base(data)
	{
		this.Data.DesignId = id;
		WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(id);
		if (designOfFaction == null)
		{
			// Returning here leaves ForceData's bounds and state unchanged, and CheckIsValid still
			// depends only on DesignIdValid.
			AdvLogger.LogError("No faction design found for " + this.DesignId + " (" + this.Data.Name + ") in constructor of ForceFactionDesignSource", LogOptions.PopUp | LogOptions.File);
			return;
		}
		this.Data.Name = designOfFaction.Name;
		this.Data.minx = designOfFaction.MinimumDimensions.x;
		this.Data.miny = designOfFaction.MinimumDimensions.y;
		this.Data.minz = designOfFaction.MinimumDimensions.z;
		this.Data.maxx = designOfFaction.MaximumDimensions.x;
		this.Data.maxy = designOfFaction.MaximumDimensions.y;
		this.Data.maxz = designOfFaction.MaximumDimensions.z;
		this.Data.constructableType = designOfFaction.ConstructableType;
		// A fresh spawn copies the design's state whole, strips the state, and sets resources to
		// built levels. Any other reason keeps ForceData's existing state and takes only the
		// non-state parts from the design. Only the Fresh bit is tested, so a reason that combines
		// Fresh with other flags still takes the fresh path.
		if ((freshCampaignOrStoryMissionOrNewBuild & SpawnReason.Fresh) == SpawnReason.Fresh)
		{
			this.Data.ZENLELIX.CopyFrom(designOfFaction.ZENLELIX.ZENLELIX);
			ZenlelixAmmender.RemoveState(this.Data.ZENLELIX);
			ZenlelixAmmender.SetToBuiltResources(this.Data.ZENLELIX);
			return;
		}
		ZenlelixAmmender.CopyOverNonStateStuff(this.Data.ZENLELIX, designOfFaction.ZENLELIX);
	}

	public override MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid)
	{
		SpawnInstructions spawnInstruction = base.GetSpawnInstruction(SpawnInstructions.IgnoreDamage | SpawnInstructions.MaintainState | SpawnInstructions.Faction);
		// Spawns through LoadHelper by design id rather than through GetBlueprint, so the fallback
		// file used there does not apply.
		return LoadHelper.SpawnAndInitialiseResourcesBlueprint(this.DesignId, universePosition, r, team, nvid, spawnInstruction, f, f.Fleet);
	}

	public override Blueprint GetBlueprint()
	{
		WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(this.DesignId);
		Blueprint blueprint;
		if (designOfFaction == null)
		{
			AdvLogger.LogError(string.Concat(new string[]
			{
				"No faction design found for ",
				this.DesignId.ToString(),
				" (",
				this.Data.Name,
				") in GetBlueprint(). Using 404 blueprint."
			}), LogOptions.PopUp | LogOptions.File);
			// A missing design falls back to a built-in blueprint file so callers still receive a
			// blueprint. ForceData's ZENLELIX is copied onto whichever blueprint was loaded.
			blueprint = GameFolders.GetBuiltInBlueprintFolder().GetFile("404.blueprint", false).Load(true);
		}
		else
		{
			blueprint = designOfFaction.GetBlueprintFile(true).Load(true);
		}
		blueprint.ZENLELIX.CopyFrom(this.Data.ZENLELIX.ZENLELIX);
		return blueprint;
	}

	public override ForceSource Type
	{
		get
		{
			return ForceSource.FactionDesign;
		}
	}

	public override ResourcePacket GetResourceCost(ValueQueryType queryType)
	{
		WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(this.DesignId);
		if (designOfFaction != null)
		{
			// queryType is not used here. The design's ResourceCost is returned as it is, and a
			// missing design yields a zero packet.
			return designOfFaction.ResourceCost;
		}
		AdvLogger.LogError(string.Concat(new string[]
		{
			"No faction design found for ",
			this.DesignId.ToString(),
			" (",
			this.Data.Name,
			") in GetResourceCost(). Returning 0 cost."
		}), LogOptions.PopUp | LogOptions.File);
		return new ResourcePacket(0f);
	}
}
