/*
 * Lets a block repair destroyed blocks on other nearby constructs. Twice a second,
 * FindClosestVehicle picks the nearest eligible damaged construct within range. Five times a
 * second, Run asks that construct for a block to repair and starts the Repair coroutine. The
 * coroutine waits out RepairTime while revalidating the target, then has the target construct
 * repair the block, billed to this block's force. Target choice happens on the server, which sends
 * each choice to clients through SyncroniseUpdate. Clients run the same coroutine for the visuals
 * only. The Repairing flag and RepairTarget are shared between Run and the coroutine, and
 * NullTarget resets both.
 */
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using UnityEngine;

public class RepairOther : Block, IRepairEntity
{
	public static ILocFile _locFile;

	/// <summary>
	/// Static, so every repair unit shares one repair time and one range. ModifiedRepairTime and
	/// Range return these unchanged.
	/// </summary>
	public static float RepairTime = 1f;

	public static float RepairRange = 150f;

	private Mesh m_TentacleMesh = null;

	/// <summary>
	/// Set by FindClosestVehicle on the server and by SyncroniseUpdate on clients.
	/// RepairTargetValid requires the target's construct to still be this one.
	/// </summary>
	private IMainConstructBlock _closestConstructable;

	protected Block RepairTarget;

	/// <summary>
	/// Rigidbody at the tentacle tip. Repair pushes it toward the target each frame.
	/// </summary>
	private Rigidbody _nozzel;

	protected LightningBolt LightningScript;

	/// <summary>
	/// Stops Run from starting a second coroutine while one is running.
	/// </summary>
	protected bool Repairing;

	static RepairOther()
	{
		_locFile = Loc.GetFile("Misc_RepairUnit");
	}

	public float ModifiedRepairTime()
	{
		return RepairTime;
	}

	protected bool RepairTargetValid
	{
		get
		{
			// A target is valid while it is still not alive, not deleted, and on an intact
			// construct that allows outside repair. That construct must also still be the chosen
			// closest one. If a different construct becomes closest mid-repair, the coroutine
			// aborts.
			if (RepairTarget != null && !RepairTarget.IsAlive && !RepairTarget.IsDeleted && !RepairTarget.MainConstruct.Destroyed && RepairTarget.MainConstruct.RepairsRestricted.AmIAllowingOthersToRepairMe && (object)RepairTarget.MainConstruct == (object)_closestConstructable)
			{
				return true;
			}
			return false;
		}
	}

	public float Range()
	{
		return RepairRange;
	}

	public void AssignBlock(Block B)
	{
		RepairTarget = B;
	}

	public bool IsBlockAssigned(Block B)
	{
		return B == RepairTarget;
	}

	public bool StillExists()
	{
		// Tied to this block's own life rather than to any spawned object.
		return IsAlive;
	}

	public bool AllowFasterOption()
	{
		return false;
	}

	public bool IsFasterOption()
	{
		return true;
	}

	public override void BlockStart()
	{
		base.BlockStart();
		ICarriedObjectReference tentacle = CarryThisWithUs(R_Blocks.RepairTentacleVisual.InstantiateACopy(base.GameWorldPosition, base.GameWorldRotation, Vector3.zero, Quaternion.identity), LevelOfDetail.HIGH_LOD_5);
		tentacle.SetMaterialOnAllLevels(item.MaterialReference, 10);
		// Depends on this exact bone path in the tentacle prefab. If Transform.Find returns null,
		// the GetComponent call throws.
		_nozzel = ((Component)tentacle.ObjectItself.transform.Find("Armature/Bone/1/2/3/nozzel")).GetComponent<Rigidbody>();
		LightningScript = ((Component)_nozzel).transform.Find("lightning").gameObject.EnsureComponent<LightningBolt>();
		// Adding the tentacle mesh lets painting the block also recolour the tentacle.
		m_TentacleMesh = tentacle.ObjectItself.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
		if (null != m_TentacleMesh)
		{
			m_AllMeshesToPaint.Add(m_TentacleMesh);
		}
		((Component)LightningScript).gameObject.SetActive(false);
	}

	public void Run(ITimeStep dt)
	{
		// Clients never choose targets. Their repairs start from SyncroniseUpdate instead.
		if (IsAlive && !Net.IsClient)
		{
			if (_closestConstructable != null && base.MainConstruct.RepairsRestricted.AmIAllowedToRepairOthers)
			{
				// A new target is sought when there is none, or when the current one is alive
				// again or deleted. Otherwise the coroutine is started if it is not already
				// running.
				if (RepairTarget == null || RepairTarget.IsAlive || RepairTarget.IsDeleted)
				{
					FindRepairTarget();
				}
				else if (!Repairing)
				{
					CoroutineLaunch.StartThisCoroutine(Repair());
				}
			}
			else if (RepairTarget != null && !Repairing)
			{
				CoroutineLaunch.StartThisCoroutine(Repair());
			}
		}
	}

	public void FindClosestVehicle([NotNull] ITimeStep dt)
	{
		if (!IsAlive || Net.IsClient)
		{
			return;
		}
		MainConstruct closest = null;
		Vector3 gameWorldPosition = base.GameWorldPosition;
		ObjectId team = base.MainConstruct.GetTeam();
		float closestDistance = float.PositiveInfinity;
		foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
		{
			// A construct qualifies only if it is not this one, the teams may repair each other,
			// it is not tractoring this construct, it accepts outside repair, and it is damaged.
			if (!((object)constructable == (object)base.MainConstruct) && GAME_STATE.RepairLogic(team, constructable.GetTeam()) && !base.MainConstruct.DockingRestricted.IsThisConstructCurrentlyTractoringUs(constructable) && constructable.RepairsRestricted.AmIAllowingOthersToRepairMe && constructable.AllBasicsRestricted.IsDamaged())
			{
				float distance = (constructable.SafePosition - gameWorldPosition).magnitude;
				if (distance < closestDistance)
				{
					closestDistance = distance;
					closest = constructable;
				}
			}
		}
		// Only the nearest qualifying construct is tested against range. For example, if the
		// nearest is 160 m away with a 150 m range, the result is null. If nothing qualifies, the
		// distance stays infinite and the result is null.
		if (closestDistance <= Range())
		{
			_closestConstructable = closest;
		}
		else
		{
			_closestConstructable = null;
		}
	}

	public void FindRepairTarget()
	{
		// Must only be called with a closest construct set, which Run checks first.
		RepairStub repairStub = new RepairStub((IResourceStoreGroup)base.MainConstruct.GetForce().GetResourceStore());
		repairStub.SetRepairEntity(this);
		_closestConstructable.RepairsRestricted.WhichBlockCanIRepair(repairStub);
		if (repairStub.IsThereABlockToRepair())
		{
			RepairTarget = repairStub.blockToRepair;
			if (Constants.Get.IsInGame)
			{
				ShowLightningOnTarget();
			}
			// The server forwards the choice, and SyncroniseUpdate on each client rebuilds the
			// same target.
			if (Net.IsServer)
			{
				TellClientAboutThisRepair();
			}
		}
		else
		{
			RepairTarget = null;
		}
	}

	private void TellClientAboutThisRepair()
	{
		// Sends the target construct's network id and the block's local cell, which
		// SyncroniseUpdate uses to find the block.
		GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock((Block)this, RepairTarget.GetConstructableOrSubConstructable().NetworkViewId, RepairTarget.LocalPosition.x, RepairTarget.LocalPosition.y, RepairTarget.LocalPosition.z);
	}

	public override void SyncroniseUpdate(NetworkViewID NVID, int i1, int i2, int i3)
	{
		AllConstruct construct = NetworkViewConverter.NVID2C(NVID);
		if (construct != null)
		{
			// Setting the closest construct to the target's main construct keeps RepairTargetValid
			// true on the client.
			_closestConstructable = construct.Main;
			Vector3i position = new Vector3i(i1, i2, i3);
			RepairTarget = construct.AllBasicsRestricted.GetBlockViaLocalPosition(position);
			if (RepairTarget != null)
			{
				((Component)LightningScript).gameObject.SetActive(true);
				LightningScript.SetTarget(new PositionReturnBlock((IBlockForReturns)RepairTarget, PositionReturnBlockValidRequirement.block_has_been_killed));
				// The client's coroutine only animates, since the repair step inside it is skipped
				// on clients.
				CoroutineLaunch.StartThisCoroutine(Repair());
			}
			else
			{
				AdvLogger.LogError($"Repair other target assignment problem- could not find block at {position} on {construct.GetConstructableType()} of {construct.Main.GetName()} ");
			}
		}
		else
		{
			AdvLogger.LogError("Repair other target assignment problem. Didn't find construct.");
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Unique_3L_I, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Repair unit"), _locFile.Get("SpecialDescription", "Repairs blocks of other vehicles (cannot repair blocks on this vehicle)")));
		ProTipSegment_LinesOfText proTipSegment_LinesOfText = tip.Add(new ProTipSegment_LinesOfText(500), Position.BelowPrevious);
		proTipSegment_LinesOfText.AddExtraLine(_locFile.Format("Tip_CurrentRepairTimeSeconds", "Current repair time {0} seconds", Rounding.R2(ModifiedRepairTime())));
		proTipSegment_LinesOfText.AddExtraLine(_locFile.Format("Tip_CurrentRepairRange", "Current repair range {0}m", Rounding.R0(Range())));
	}

	/// <summary>
	/// The repair time is read once at the start. For example, with RepairTime 1 and a start at
	/// time 10.0, the loop ends on the first frame at or after 11.0. Each frame it revalidates,
	/// pushes the nozzle with force 50 toward the target, and checks permission.
	/// </summary>
	public virtual IEnumerator Repair()
	{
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
			_nozzel.AddForce((RepairTarget.GameWorldPosition - _nozzel.position).normalized * 50f);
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
		// Only the server applies the repair. The target's own construct performs it, with the
		// stub marked as an external source.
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
		// Clears the target and lightning whether or not the repair was applied, so Run picks a
		// fresh target next tick.
		NullTarget();
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			base.MainConstruct.iBlockTypeStorage.RepairOtherStore.Add(this);
			// The scheduler registrations here must be undone on loss. Otherwise
			// FindClosestVehicle and Run keep firing for a block that has left its construct.
			base.MainConstruct.SchedulerRestricted.RegisterForHalfPerSecond(FindClosestVehicle);
			base.MainConstruct.SchedulerRestricted.RegisterFor5PerSecond(Run);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			base.MainConstruct.iBlockTypeStorage.RepairOtherStore.Remove(this);
			base.MainConstruct.SchedulerRestricted.UnregisterForHalfPerSecond(FindClosestVehicle);
			base.MainConstruct.SchedulerRestricted.UnregisterFor5PerSecond(Run);
			// Clearing the target also ends any running coroutine, because it fails
			// RepairTargetValid on its next frame.
			NullTarget();
		}
	}

	protected void NullTarget()
	{
		Repairing = false;
		RepairTarget = null;
		// Lightning handling is skipped under unit testing.
		if (!Constants.Get.IsUnitTesting)
		{
			TurnOffLightning();
		}
	}

	private void TurnOffLightning()
	{
		// LightningScript can be unset, since RepairOtherStatic does not create it under unit
		// testing.
		if (LightningScript != null)
		{
			LightningScript.SetTarget((IPositionReturn)null);
			if (((Component)LightningScript).gameObject != null)
			{
				((Component)LightningScript).gameObject.SetActive(false);
			}
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		// Reports the raw static values, whereas the tooltip shows rounded ones.
		return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo_RepairRange", "Repair range {0}m", RepairRange)).AddStatement(_locFile.Format("TechInfo_RepairTimeSeconds", "Repair time {0} seconds", RepairTime)).AddStatement(_locFile.Get("TechInfo_FluxCapacitorCausing", "Cannot be used to repair a vehicle to which it is docked by a tractor beam. (the tractor beam upsets the flux capacitor causing an outage in the... oh nevermind)"));
	}

	private void ShowLightningOnTarget()
	{
		((Component)LightningScript).gameObject.SetActive(true);
		LightningScript.SetTarget(new PositionReturnBlock((IBlockForReturns)RepairTarget, PositionReturnBlockValidRequirement.block_has_been_killed));
	}
}
