using System;
using System.Collections.Generic;
using Assets.Scripts.Persistence;
using SeltaVel.Core.ConstructSpecialInfo;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The saved design of one construct: its blocks (item ids, local positions, rotation indices,
/// colours, states and saved block data), its own settings and, in SCs, the designs of the
/// subconstructs on it and of any drones saved with it. Written to and read from blueprint files
/// through Newtonsoft.Json.
/// </summary>
public class Blueprint
{
	public Blueprint(CreatorDetails authorDetails)
	{
		AuthorDetails = authorDetails;
	}

	[JsonConstructor]
	private Blueprint()
	{
	}

	public CreatorDetails AuthorDetails { get; set; }

	public string blueprintName { get; set; }

	public int blueprintVersion { get; set; }

	public string GameVersion { get; set; }

	public bool designChanged { get; set; }

	/// <summary>
	/// Runtime id of the item that makes the construct (vehicle, fortress, structure, subconstruct).
	/// </summary>
	public int ItemNumber { get; set; }

	/// <summary>
	/// For a subconstruct the position on its parent; for a main construct its universal position.
	/// </summary>
	public Vector3 LocalPosition { get; set; }

	public Quaternion LocalRotation { get; set; }

	public int PersistentSubObjectIndex { get; set; }

	public int PersistentBlockIndex { get; set; }

	public int ForceId { get; set; }

	public int TotalBlockCount { get; set; }

	public Vector3 MinCords { get; set; }

	public Vector3 MaxCords { get; set; }

	public Color[] COL { get; set; }

	public ConstructableSpecialInfo ZENLELIX { get; set; } = new ConstructableSpecialInfo();

	public int[] BlockIds { get; set; } = new int[0];

	/// <summary>
	/// Local positions of the blocks.
	/// </summary>
	public Vector3[] BLP { get; set; } = new Vector3[0];

	/// <summary>
	/// Local rotations of the blocks, as orientation indices.
	/// </summary>
	public int[] BLR { get; set; } = new int[0];

	/// <summary>
	/// Colour index of each block.
	/// </summary>
	public int[] BCI { get; set; } = new int[0];

	public Vector4[] BP1 { get; set; }

	public Vector4[] BP2 { get; set; }

	/// <summary>
	/// Extra info of the blocks.
	/// </summary>
	public double[] BEI { get; set; } = new double[0];

	public DeadState[] BlockState { get; set; } = new DeadState[0];

	public int AliveCount { get; set; }

	/// <summary>
	/// Where the repair of this design goes on from.
	/// </summary>
	public int NextBlockToRepair { get; set; }

	public string[] BlockStringData { get; set; } = new string[0];

	public int[] BlockStringDataIds { get; set; } = new int[0];

	public byte[] BlockData { get; set; }

	public byte[] VehicleData { get; set; }

	public MiscDataSerialisation SerialisedInfo { get; set; } = new MiscDataSerialisation();

	/// <summary>
	/// Material held in the blocks (ammo, fuel...) when the design was saved.
	/// </summary>
	public float ContainedMaterialCost { get; set; }

	/// <summary>
	/// The item ids and their Guids, packed for sending the design over the network.
	/// </summary>
	public int[] BytesTransferBlockIdsGuids { get; set; }

	public List<Blueprint> SCs { get; set; } = new List<Blueprint>();

	/// <summary>
	/// The construct made from this design by the last load.
	/// </summary>
	[JsonIgnore]
	public AllConstruct ConstructSpawnedFrom { get; set; }

	[JsonIgnore]
	public int BlockCount => BlockIds == null ? 0 : BlockIds.Length;

	public void SetBLR(Quaternion[] rotations)
	{
		BLR = new int[rotations.Length];
		for (int i = 0; i < rotations.Length; i++)
		{
			BLR[i] = SeltaVel.Core.Widgets.Quats.QuaternionToIndex(rotations[i]);
		}
	}

	public Quaternion[] GetBLRAsQuaternions()
	{
		Quaternion[] rotations = new Quaternion[BLR.Length];
		for (int i = 0; i < BLR.Length; i++)
		{
			rotations[i] = SeltaVel.Core.Widgets.Quats.IndexToQuaternion(BLR[i]);
		}
		return rotations;
	}

	public Blueprint AddSubConstructable(CreatorDetails details)
	{
		Blueprint blueprint = new Blueprint(details);
		SCs.Add(blueprint);
		return blueprint;
	}

	public int GetNumberOfSubConstructablesDirectlyOnThisBlueprint()
	{
		return SCs.Count;
	}

	public Blueprint GetSubConstructableDirectlyOnThisBlueprint(int index)
	{
		return SCs[index];
	}

	/// <summary>
	/// Calls the action for every design below this one, depth first; not for this one.
	/// </summary>
	public void CallAllSubConstructs(Action<Blueprint> action)
	{
		foreach (Blueprint blueprint in SCs)
		{
			action(blueprint);
			blueprint.CallAllSubConstructs(action);
		}
	}

	/// <summary>
	/// Folds this design and every design below it into the total.
	/// </summary>
	public void AddAll<T>(Func<Blueprint, T, T> fn, ref T total)
	{
		total = fn(this, total);
		foreach (Blueprint blueprint in SCs)
		{
			blueprint.AddAll(fn, ref total);
		}
	}

	/// <summary>
	/// The kind of construct the design's item makes.
	/// </summary>
	public enumConstructableTypes GetConstructableType()
	{
		ItemDefinition item = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(ItemNumber, out bool found);
		if (!found || item == null || !PluginLoader.Instance.Classes.AllTypes.TryGetValue(item.Code.ClassName, out Type type))
		{
			return enumConstructableTypes.unknown;
		}
		if (typeof(SubConstruct).IsAssignableFrom(type))
		{
			return enumConstructableTypes.subconstructable;
		}
		if (typeof(Fortress).IsAssignableFrom(type))
		{
			return enumConstructableTypes.fortress;
		}
		if (typeof(Structure).IsAssignableFrom(type))
		{
			return enumConstructableTypes.structure;
		}
		if (typeof(Vehicle).IsAssignableFrom(type))
		{
			return enumConstructableTypes.vehicle;
		}
		return enumConstructableTypes.unknown;
	}

	public bool IsSubConstructable()
	{
		return GetConstructableType() == enumConstructableTypes.subconstructable;
	}

	private bool IsBlockAlive(int index)
	{
		return BlockState == null || index >= BlockState.Length || BlockState[index] == DeadState.Alive;
	}

	/// <summary>
	/// Own blocks plus those of every design below.
	/// </summary>
	public int CalculateTotalBlockCount()
	{
		int count = BlockCount;
		foreach (Blueprint blueprint in SCs)
		{
			count += blueprint.CalculateTotalBlockCount();
		}
		return count;
	}

	public int CalculateAliveBlockCount()
	{
		int count = AliveCount;
		foreach (Blueprint blueprint in SCs)
		{
			count += blueprint.CalculateAliveBlockCount();
		}
		return count;
	}

	/// <summary>
	/// Material cost of the blocks (only the alive ones with AliveOnly), with the held material
	/// when IncludeContents is set, the subconstructs when IncludeSubObjects is set and the drones
	/// when IncludeDrones is set.
	/// </summary>
	public ResourcePacket CalculateResourceCost(ValueQueryType queryType)
	{
		ResourcePacket cost = new ResourcePacket();
		ModificationComponentContainerItem items = Configured.i.Get<ModificationComponentContainerItem>();
		bool aliveOnly = (queryType & ValueQueryType.AliveOnly) != 0;
		for (int i = 0; i < BlockCount; i++)
		{
			if (aliveOnly && !IsBlockAlive(i))
			{
				continue;
			}
			ItemDefinition item = items.FindUsingTheRuntimeId(BlockIds[i], out bool found);
			if (found)
			{
				cost.Add(item);
			}
		}
		if ((queryType & ValueQueryType.IncludeContents) != 0)
		{
			cost.Add(ContainedMaterialCost);
		}
		foreach (Blueprint blueprint in SCs)
		{
			bool isSubConstruct = blueprint.IsSubConstructable();
			if ((isSubConstruct && (queryType & ValueQueryType.IncludeSubObjects) != 0) || (!isSubConstruct && (queryType & ValueQueryType.IncludeDrones) != 0))
			{
				cost.Add(blueprint.CalculateResourceCost(queryType));
			}
		}
		return cost;
	}

	/// <summary>
	/// Puts every block of this design and of the designs below it in the given (dead) state.
	/// </summary>
	public void SetAllBlocksDeadRecursive(DeadState state)
	{
		BlockState = new DeadState[BlockCount];
		for (int i = 0; i < BlockState.Length; i++)
		{
			BlockState[i] = state;
		}
		AliveCount = 0;
		NextBlockToRepair = 0;
		foreach (Blueprint blueprint in SCs)
		{
			blueprint.SetAllBlocksDeadRecursive(state);
		}
	}

	/// <summary>
	/// Replaces one item id by another in this design and the designs below; returns how many
	/// blocks changed.
	/// </summary>
	public int ChangeBlockId(int oldId, int newId)
	{
		int changed = 0;
		for (int i = 0; i < BlockCount; i++)
		{
			if (BlockIds[i] == oldId)
			{
				BlockIds[i] = newId;
				changed++;
			}
		}
		foreach (Blueprint blueprint in SCs)
		{
			changed += blueprint.ChangeBlockId(oldId, newId);
		}
		return changed;
	}

	/// <summary>
	/// Drops the drones (designs below that are not subconstructs).
	/// </summary>
	public void RemoveDrones()
	{
		SCs.RemoveAll(t => !t.IsSubConstructable());
	}

	public void PrepareDronesForRetrofitSpawn()
	{
		foreach (Blueprint blueprint in SCs)
		{
			if (!blueprint.IsSubConstructable())
			{
				blueprint.PrepareDroneForRetrofitSpawn();
			}
		}
	}

	/// <summary>
	/// A drone spawned by a retrofit starts with every block dead and is repaired from its first
	/// block.
	/// </summary>
	public void PrepareDroneForRetrofitSpawn()
	{
		SetAllBlocksDeadRecursive(DeadState.Dead);
	}

	public BlueprintFileModel GenerateBlueprintFileModel(string name)
	{
		return BlueprintFileModelHelp.GenerateBlueprintFileModel(this, name);
	}

	/// <summary>
	/// Hash of the whole design, the same on every machine: item ids are hashed through their
	/// Guids, and the designs below through their own hashes.
	/// </summary>
	public int ComputeHash()
	{
		unchecked
		{
			int hash = 17;
			ModificationComponentContainerItem items = Configured.i.Get<ModificationComponentContainerItem>();
			for (int i = 0; i < BlockCount; i++)
			{
				ItemDefinition item = items.FindUsingTheRuntimeId(BlockIds[i], out bool found);
				hash = hash * 31 + (found ? item.ComponentId.Guid.GetHashCode() : BlockIds[i]);
			}
			hash = HashArray(hash, BlockState);
			hash = HashArray(hash, BLP);
			hash = HashArray(hash, BLR);
			hash = HashArray(hash, BCI);
			hash = HashArray(hash, BlockData);
			hash = HashArray(hash, VehicleData);
			foreach (Blueprint blueprint in SCs)
			{
				hash = hash * 31 + blueprint.ComputeHash();
			}
			return hash;
		}
	}

	/// <summary>
	/// Whether the other blueprint is the same design: the same object, or one with the same
	/// ComputeHash.
	/// </summary>
	public bool SameAs(Blueprint other)
	{
		return other != null && (ReferenceEquals(this, other) || ComputeHash() == other.ComputeHash());
	}

	/// <summary>
	/// Gives this blueprint and every sub-blueprint below it the same author.
	/// </summary>
	public void SetAllAuthors(CreatorDetails details)
	{
		AuthorDetails = details;
		foreach (Blueprint blueprint in SCs)
		{
			blueprint.SetAllAuthors(details);
		}
	}

	private static int HashArray<T>(int hash, T[] array)
	{
		unchecked
		{
			if (array == null)
			{
				return hash * 31;
			}
			for (int i = 0; i < array.Length; i++)
			{
				hash = hash * 31 + array[i].GetHashCode();
			}
			return hash;
		}
	}
}
