/*
 * Force source backed by a blueprint held in memory. The constructor copies the blueprint's
 * ZENLELIX state and bounds into ForceData. From then on ForceData holds the live copy, which is
 * pushed back into the blueprint on every GetBlueprint call.
 */
using System;
using Assets.Scripts;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

public class ForceBlueprintSource : AbstractForceSource
{
	public ForceBlueprintSource(Blueprint bp, ForceData data) : base(data)
	{
		this.Blueprint = bp;
		this.Data.ZENLELIX.CopyFrom(bp.ZENLELIX.ZENLELIX);
		this.Data.constructableType = bp.GetConstructableType();
		// Bounds are truncated by the int cast, so 3.7 becomes 3 and -3.7 becomes -3.
		this.Data.minx = (int)bp.MinCords.x;
		this.Data.maxx = (int)bp.MaxCords.x;
		this.Data.miny = (int)bp.MinCords.y;
		this.Data.maxy = (int)bp.MaxCords.y;
		this.Data.minz = (int)bp.MinCords.z;
		this.Data.maxz = (int)bp.MaxCords.z;
	}

	public override MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid)
	{
		// MaintainState is the default, and a pending OverrideSpawnInstruction replaces it once.
		SpawnInstructions spawnInstruction = base.GetSpawnInstruction(SpawnInstructions.MaintainState);
		return new BlueprintInitialisation
		{
			ForceAdjuster = new PutInForce(f),
			NetViewSetter = new SetNvid(nvid)
		}.Run(new BlueprintPositioning(universePosition, r), new Blueprint2Construct(this.Blueprint, spawnInstruction), team);
	}

	public override Blueprint GetBlueprint()
	{
		this.Blueprint.ZENLELIX.CopyFrom(this.Data.ZENLELIX.ZENLELIX);
		return this.Blueprint;
	}

	public override ForceSource Type
	{
		get
		{
			return ForceSource.Blueprint;
		}
	}

	public override ResourcePacket GetResourceCost(ValueQueryType queryType)
	{
		// Goes through GetBlueprint so the cost reflects the current ForceData state.
		return this.GetBlueprint().CalculateResourceCost(queryType);
	}

	public override void CleanUp()
	{
		// After this, CheckIsValid returns false, and Spawn and GetBlueprint have no blueprint to
		// work from.
		this.Blueprint = null;
	}

	public override bool CheckIsValid()
	{
		return this.Blueprint != null;
	}

	protected Blueprint Blueprint;
}
