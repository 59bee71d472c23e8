/*
 * Blueprint source whose spawn default ignores damage and prepares the construct for action. When
 * ForceAllDead is set, the default instead forces damage and wipes state. A pending override on
 * the base still takes precedence once.
 */
using System;
using Assets.Scripts;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Fleets.Forces;
using SeltaVel.Ftd.Persistence.Inits;
using UnityEngine;

public class ForcePristineBlueprintSource : ForceBlueprintSource
{
	public bool ForceAllDead { get; set; }

	public ForcePristineBlueprintSource(Blueprint BP, ForceData data) : base(BP, data)
	{
	}

	public override MainConstruct Spawn(Vector3d universePosition, Quaternion r, ObjectId team, Force f, NetworkViewID nvid)
	{
		SpawnInstructions spawnInstruction;
		if (this.ForceAllDead)
		{
			spawnInstruction = base.GetSpawnInstruction(SpawnInstructions.ForceDamage | SpawnInstructions.WipeState);
		}
		else
		{
			spawnInstruction = base.GetSpawnInstruction(SpawnInstructions.IgnoreDamage | SpawnInstructions.PrepareForAction);
		}
		return new BlueprintInitialisation
		{
			ForceAdjuster = new PutInForce(f),
			NetViewSetter = new SetNvid(nvid)
		}.Run(new BlueprintPositioning(universePosition, r), new Blueprint2Construct(this.Blueprint, spawnInstruction), team);
	}

	public override ForceSource Type
	{
		get
		{
			return ForceSource.PristineBlueprint;
		}
	}

	public override ResourcePacket GetResourceCost(ValueQueryType queryType)
	{
		// Clears the repair-spent flag so the cost never includes repair spending, whatever the
		// caller asked for. Other flags pass through unchanged.
		queryType &= ~ValueQueryType.ResourcesSpentToRepair;
		return this.GetBlueprint().CalculateResourceCost(queryType);
	}
}
