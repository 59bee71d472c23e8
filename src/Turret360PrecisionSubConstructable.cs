/*
 * Turret sub-construct that spawns its item's linked active block, flags the turret's overlap for
 * reset during collision checks, and reports zero angular velocity.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Modding;
using UnityEngine;

public class Turret360PrecisionSubConstructable : SubConstruct
{
	public override enumSubConstructableTypes GetSubConstructableType()
	{
		return enumSubConstructableTypes.Turret;
	}

	public override void InitialiseOptionalStage1p5SpawnDefaultBlocks()
	{
		SpawnInitialBlock(Item.ActiveBlockLink.Reference?.Guid ?? System.Guid.Empty);
		// Caches the block just spawned so that ActiveBlock is set before later checks.
		GetActiveBlock();
	}

	public override void UpdateCollisionCheck()
	{
		base.UpdateCollisionCheck();
		if (ActiveBlock != null && ActiveBlock.IsAlive)
		{
			((Turret360Precision) ActiveBlock).overlap.ResetNeeded = true;
		}
	}

	public override Vector3 GetAngularVelocity()
	{
		return new Vector3(0,0,0);
	}
}
