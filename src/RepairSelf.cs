/*
 * A block that owns at most one RepairBug. ReadyForYouToSpawn starts spawning when the block is
 * alive and has no bug, subject to a 10-second cooldown. The bug later asks the block to unspawn
 * it and to send its target to clients. Spawn and unspawn reach clients through the bool
 * SyncroniseUpdate, and targets through the four-int one, which carries a sub-construct index.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Pools.Smashes;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;

public class RepairSelf : Block
{
	/// <summary>
	/// Compared through UnityEngine.Object, so a destroyed bug also counts as none.
	/// </summary>
	private RepairBug _bug = null;

	private readonly GameTime _lastBugSpawnTime = new GameTime();

	public override void BlockStart()
	{
		base.BlockStart();
	}

	/// <summary>
	/// Returns true whenever the block is alive with no bug, even if the cooldown makes SpawnBug do
	/// nothing.
	/// </summary>
	public bool ReadyForYouToSpawn()
	{
		if (IsAlive && (Object)_bug == (Object)null)
		{
			SpawnBug();
			return true;
		}
		return false;
	}

	private void SpawnBug()
	{
		// For example, a request 8 seconds after the last spawn does nothing, while one after 12
		// seconds spawns. The server notifies clients before spawning locally.
		if (!(_lastBugSpawnTime.Since <= 10f))
		{
			_lastBugSpawnTime.Now();
			if (Net.IsServer)
			{
				GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock((Block)this, true);
			}
			InstantiateBug();
		}
	}

	public override void SyncroniseUpdate(bool b1)
	{
		if (b1)
		{
			InstantiateBug();
		}
		else
		{
			UnspawnBug();
		}
	}

	private void InstantiateBug()
	{
		// Any existing bug is removed first, so at most one exists per block.
		if ((Object)_bug != (Object)null)
		{
			UnspawnBug();
		}
		// Spawned one unit above the block along its up direction. If the block's material is
		// found, both bug meshes take it.
		_bug = R_Blocks.RepairBug.InstantiateACopy(base.GameWorldPosition + base.GameWorldUp, base.GameWorldRotation);
		MaterialDefinition material = ((AbstractContainer<MaterialDefinition>)Configured.i.Materials).Find(item.MaterialReference, out bool success);
		if (success)
		{
			((Component)_bug).transform.Find("bug").GetComponent<MeshRenderer>().sharedMaterial = material.Material;
			((Component)_bug).transform.Find("bug_blades").GetComponent<MeshRenderer>().sharedMaterial = material.Material;
		}
		GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(((Component)_bug).transform);
		// Setup comes last, after the bug joins the carried objects, because it records the bug's
		// local position as its hover point.
		_bug.Setup(base.MainConstruct, this);
	}

	public void UnspawnBug()
	{
		// The server tells clients to unspawn even when no bug exists locally.
		if (Net.IsServer)
		{
			GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock((Block)this, false);
		}
		if ((Object)_bug != (Object)null)
		{
			// Plays the smash effect at the bug's pose before destroying it, then clears the
			// reference.
			Pooler.GetPool<SmashPool>().ActivateHere(_bug.myTransform.position, _bug.myTransform.rotation);
			Object.Destroy(((Component)_bug).gameObject);
			_bug = null;
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			base.MainConstruct.iBlockTypeStorage.RepairSelfStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			base.MainConstruct.iBlockTypeStorage.RepairSelfStore.Remove(this);
			// Losing the block from its construct takes its bug with it.
			if ((Object)_bug != (Object)null)
			{
				UnspawnBug();
			}
		}
		// Also covers permanent removal. The null check avoids a second unspawn when the branch
		// above already ran.
		if (change.IsPermanentlyRemovedOrConstructDestroyed && (Object)_bug != (Object)null)
		{
			UnspawnBug();
		}
	}

	public void SetTargetBlockOnClient(Block B)
	{
		// Sends the target's local cell and the persistent index of the construct or sub-construct
		// that owns it.
		GetConstructableOrSubConstructable().iMultiplayerSyncroniser.RPCRequest_SyncroniseBlock((Block)this, B.LocalPosition.x, B.LocalPosition.y, B.LocalPosition.z, B.GetConstructableOrSubConstructable().PersistentSubConstructIndex);
	}

	public override void SyncroniseUpdate(int i1, int i2, int i3, int index)
	{
		// A client without a bug ignores target updates.
		if (!_bug)
		{
			return;
		}
		Vector3i pos = new Vector3i(i1, i2, i3);
		Block block = null;
		// An index of -1 is looked up on the main construct. Any other index selects the matching
		// sub-construct below it, and the lookup fails if none matches.
		if (index == -1)
		{
			block = ((IAllConstructBlock)base.MainConstruct).AllBasicsRestricted.GetBlockViaLocalPosition(pos);
		}
		else
		{
			List<SubConstruct> subConstructs = new List<SubConstruct>();
			((IAllConstructBlock)base.MainConstruct).AllBasicsRestricted.GetSubConstructsBelowUs(subConstructs);
			SubConstruct subConstruct = subConstructs.FirstOrDefault((SubConstruct t) => t.PersistentSubConstructIndex == index);
			if (subConstruct != null)
			{
				block = subConstruct.AllBasicsRestricted.GetBlockViaLocalPosition(pos);
			}
		}
		if (block != null)
		{
			_bug.SetTarget(block);
		}
		else
		{
			AdvLogger.LogError("Block does not exist");
		}
	}
}
