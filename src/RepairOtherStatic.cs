/*
 * A repair unit without a tentacle. BlockStart replaces the whole base setup and only spawns a
 * hidden lightning effect, so neither RepairOther's nor Block's BlockStart runs, and no nozzle is
 * created. Repair keeps the base timing, validity checks and server-only repair step, but applies
 * no force because no nozzle exists.
 */
using System.Collections;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Avatar.Repair;
using JetBrains.Annotations;
using UnityEngine;

public class RepairOtherStatic : RepairOther
{
	public override void BlockStart()
	{
		// Under unit testing no lightning is created. NullTarget and TurnOffLightning already
		// tolerate that.
		if (!Constants.Get.IsUnitTesting)
		{
			SpawnLightning();
		}
	}

	private void SpawnLightning()
	{
		// Spawned at the block's pose, carried with the construct at high detail, and hidden until
		// a target is shown.
		LightningScript = R_Blocks.RepairLightning.InstantiateACopy(base.GameWorldPosition, base.GameWorldRotation, Vector3.zero, Quaternion.identity);
		CarryThisWithUs(((Component)LightningScript).gameObject, LevelOfDetail.HIGH_LOD_5);
		((Component)LightningScript).gameObject.SetActive(false);
	}

	[NotNull]
	public override IEnumerator Repair()
	{
		// Matches the base coroutine without the nozzle push, which would fail here because this
		// class never sets the nozzle rigidbody.
		Repairing = true;
		float startTime = Time.time;
		float modifiedRepairTime = ModifiedRepairTime();
		while (true)
		{
			if (!RepairTargetValid)
			{
				NullTarget();
				yield break;
			}
			if (!base.MainConstruct.RepairsRestricted.AmIAllowedToRepairOthers)
			{
				NullTarget();
				yield break;
			}
			if (Time.time >= startTime + modifiedRepairTime)
			{
				break;
			}
			yield return null;
		}
		// As in the base class, only the server applies the repair, and the target is cleared
		// either way.
		if (!Net.IsClient)
		{
			RepairStub repairStub = new RepairStub((IResourceStoreGroup)base.MainConstruct.GetForce().GetResourceStore())
			{
				ExternalSource = true
			};
			repairStub.SetRepairEntity(this);
			repairStub.blockToRepair = RepairTarget;
			RepairTarget.MainConstruct.RepairsRestricted.RepairBlock(repairStub);
		}
		NullTarget();
	}
}
