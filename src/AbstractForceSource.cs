/*
 * Base for the ways a force's construct can be produced. Each subclass supplies spawning, a
 * blueprint, a cost and a validity check. This class holds the shared ForceData and a one-shot
 * spawn-instruction override. Subclasses pass their own default to GetSpawnInstruction from Spawn,
 * so a set override wins once and then resets.
 */
using System;
using Assets.Scripts;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Factions.Designs;
using UnityEngine;

public abstract class AbstractForceSource : IForceSource
{
	public abstract MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid);

	public abstract Blueprint GetBlueprint();

	public abstract ForceSource Type { get; }

	public abstract ResourcePacket GetResourceCost(ValueQueryType queryType);

	public abstract bool CheckIsValid();

	/// <summary>
	/// None means no override. For example, with WipeState set, the first Spawn uses WipeState and
	/// the next one uses the subclass default.
	/// </summary>
	public SpawnInstructions GetSpawnInstruction(SpawnInstructions toReturnIfNoOverride)
	{
		if (this.OverrideSpawnInstruction != SpawnInstructions.None)
		{
			SpawnInstructions overrideSpawnInstruction = this.OverrideSpawnInstruction;
			this.OverrideSpawnInstruction = SpawnInstructions.None;
			return overrideSpawnInstruction;
		}
		return toReturnIfNoOverride;
	}

	public SpawnInstructions OverrideSpawnInstruction { get; set; } = SpawnInstructions.None;

	protected AbstractForceSource(ForceData data)
	{
		this.Data = data;
	}

	public virtual FactionObjectId DesignId
	{
		get
		{
			return this.Data.DesignId;
		}
		set
		{
			this.Data.DesignId = value;
		}
	}

	public virtual int ExternalIndex
	{
		get
		{
			return this.Data.ExternalIndex;
		}
		set
		{
			this.Data.ExternalIndex = value;
		}
	}

	public bool DesignIdValid
	{
		get
		{
			return this.Data.DesignIdValid;
		}
	}

	public WorldSpecificationFactionDesign GetFactionDesign()
	{
		return WorldSpecificationFactionDesigns.GetDesignOfFaction(this.DesignId);
	}

	public virtual void CleanUp()
	{
	}

	/// <summary>
	/// Shared backing store. DesignId and ExternalIndex read and write straight through to it, so
	/// subclass constructors that fill it also set those properties.
	/// </summary>
	protected ForceData Data;
}
