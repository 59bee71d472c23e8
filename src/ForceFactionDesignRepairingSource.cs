/*
 * Force source that spawns a faction design with every block dead and then repairs a given number
 * of blocks. The constructor loads the design's blueprint, marks all of it dead, and mirrors that
 * dead ZENLELIX state into ForceData. It then makes one repair attempt per requested block.
 * RepairedBlocksToSave reports the alive block count that results.
 */
using System;
using Assets.Scripts;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

public class ForceFactionDesignRepairingSource : AbstractForceSource
{
	public override bool CheckIsValid()
	{
		return this.DesignIdValid;
	}

	public ForceFactionDesignRepairingSource(FactionObjectId id, ForceData data, int repairedBlocks) : base(data)
	{
		this.Data.DesignId = id;
		WorldSpecificationFactionDesign designOfFaction = WorldSpecificationFactionDesigns.GetDesignOfFaction(id);
		// When the design is missing, the error is logged and construction stops with _blueprint
		// left null. DesignId is already set by then, and Data.Name keeps whatever ForceData held.
		if (designOfFaction == null)
		{
			AdvLogger.LogError("No faction design found for " + this.DesignId + " (" + this.Data.Name + ") in constructor of ForceFactionDesignRepairingSource", LogOptions.PopUp | LogOptions.File);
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
		this._blueprint = designOfFaction.GetBlueprintFile(true).Load(true);
		// Blocks are killed before ZENLELIX is copied, so ForceData starts from the dead state
		// that the repairs then build on.
		this._blueprint.SetAllBlocksDeadRecursive(DeadState.MarkedForCleanup);
		ZenlelixAmmender.MakeDead(this._blueprint.ZENLELIX);
		this.Data.ZENLELIX.CopyFrom(this._blueprint.ZENLELIX.ZENLELIX);
		if (repairedBlocks > 0)
		{
			ForceRepairer forceRepairer = new ForceRepairer(null);
			// One attempt is made per requested block, and a zero or negative count skips repair.
			// RepairedBlocksToSave reads the blocks actually alive afterwards, not repairedBlocks.
			for (int i = 0; i < repairedBlocks; i++)
			{
				forceRepairer.AttemptRepairIgnoringExtraDamage(this.Data.ZENLELIX, this._blueprint, true);
			}
		}
	}

	public int RepairedBlocksToSave
	{
		get
		{
			return this._blueprint.CalculateAliveBlockCount();
		}
	}

	public override MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid)
	{
		// Adds Faction to the MaintainState default that plain blueprint sources use.
		SpawnInstructions spawnInstruction = base.GetSpawnInstruction(SpawnInstructions.MaintainState | SpawnInstructions.Faction);
		return new BlueprintInitialisation
		{
			ForceAdjuster = new PutInForce(f),
			NetViewSetter = new SetNvid(nvid)
		}.Run(new BlueprintPositioning(universePosition, r), new Blueprint2Construct(this._blueprint, spawnInstruction), team);
	}

	public override Blueprint GetBlueprint()
	{
		this._blueprint.ZENLELIX.CopyFrom(this.Data.ZENLELIX.ZENLELIX);
		return this._blueprint;
	}

	public override ForceSource Type
	{
		get
		{
			return ForceSource.RepairingFactionDesign;
		}
	}

	public override ResourcePacket GetResourceCost(ValueQueryType queryType)
	{
		return this._blueprint.CalculateResourceCost(queryType);
	}

	private readonly Blueprint _blueprint;
}
