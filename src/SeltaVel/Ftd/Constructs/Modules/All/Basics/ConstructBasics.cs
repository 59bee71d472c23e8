/*
 * Keeps the block bookkeeping for one construct: a 3D store mapping local cells to blocks, the
 * list of all blocks and the list of dead ones, counters of alive volume, a self-updating bounding
 * box, and the tree of sub constructs. Blocks enter through InitialiseBlock, which writes their
 * cells, list entries, bounds and volumes. PermanentlyRemoveBlock,
 * BlockKilledButMaintainedInDesign and Repaired undo or restore parts of that. Each design change
 * bumps _buildState, which cached cost results are stored against. Totals over the whole tree are
 * found by recursing through SubConstructList, and CMAIN must be set by
 * LinkUpExternallyPriorToBlocksInitialising before blocks or sub constructs are added.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Constructs.Modules.All.Damage;
using SeltaVel.Ftd.Rz.Blueprints;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.Basics
{
	[ConstructModule(typeof(IAllBasics), typeof(IAllBasicsRestricted))]
	public class ConstructBasics : AllConstructModule, IAllBasics, IAllBasicsRestricted, IRestrictedModuleInterface,
		IFullModuleInterface
	{
		/// <summary>
		/// Main construct of the tree, set in LinkUpExternallyPriorToBlocksInitialising and nulled
		/// by the fast clean up; AddBlock, InitialiseBlock and sub construct placement all call
		/// into it.
		/// </summary>
		protected IMainConstruct CMAIN;

		/// <summary>
		/// Cost results are stored here with the query type and the _buildState current when they
		/// were calculated, and CalculateCost asks it whether an entry is still valid for both.
		/// </summary>
		public readonly PlatformResourceCosts<float> CostCalculations = new PlatformResourceCosts<float>();

		//Keeps a list of all sub constructables attached to us. As such they are part of our construct
		public List<SubConstruct> SubConstructList { get; private set; } = new List<SubConstruct>();

		//List of all sub constructables which are ultimatly connected to us... so if we have 2 subconstructables connected to us each bearing a subconstructable then it will go here.
		public List<SubConstruct> AllSubconstructsBelowUs { get; private set; } = new List<SubConstruct>();

		/// <summary>
		/// Counter bumped by every add, remove, kill, repair, block initialisation and sub
		/// construct placement, so cached costs can tell that the design changed after they were
		/// calculated.
		/// </summary>
		private ulong _buildState;

		//Auto updating bounding box
		private DynamicBounds3D _bounds = new DynamicBounds3D();

		/// <summary>
		/// The sub construct lists and the bounds are created by their field initialisers; only the
		/// block lists and cell storage are made here.
		/// </summary>
		public ConstructBasics(AllConstruct C) : base(C)
		{
			//clear space
			Dead = new BlockList();
			AliveAndDead = new BlockList();
			ElementStorage = new BlockStorageDictionary3D<Block>(32);
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			base.LinkUpExternallyPriorToBlocksInitialising();
			// The cast throws if iMain is not a MainConstruct, so this module only links up under
			// a MainConstruct.
			CMAIN = (MainConstruct) _construct.iMain;
		}


		/// <summary>
		/// Only the material part of the cost is wrapped; armour cost is dropped.
		/// </summary>
		public ResourcePacket GetResourceCost(ValueQueryType queryType)
		{
			return new ResourcePacket(CalculateCost(queryType).MaterialCost);
		}

		/// <summary>
		/// Costs that include contents are recalculated on every call and never cached, while other
		/// queries reuse a valid cached entry. With IncludeSubObjects the totals of each direct sub
		/// construct are added, and since each of those recurses with the same flags, the whole
		/// subtree is covered. For example, own material 100 and armour 40, plus subs with 30/10
		/// and 20/0, gives 150/50. Subs whose AllBasics is not a ConstructBasics add nothing.
		/// </summary>
		public PlatformResourceCost<float> CalculateCost(ValueQueryType queryType)
		{
			PlatformResourceCost<float> platformCost;

			if (queryType.HasAFlagNoGarbage(ValueQueryType.IncludeContents) ||
			    !CostCalculations.IsStillValid(queryType, _buildState, out platformCost))
			{
				platformCost = CalculateUpdatedConstructCost(queryType);
			}

			if (!queryType.HasAFlagNoGarbage(ValueQueryType.IncludeSubObjects))
			{
				return platformCost;
			}

			// A fresh object is filled so that sub construct totals are not added into
			// platformCost, which may be the entry held in CostCalculations.
			var plus = new PlatformResourceCost<float>(queryType, _buildState)
			{
				MaterialCost = platformCost.MaterialCost,
				ArmorCost = platformCost.ArmorCost
			};

			foreach (var subConstruct in SubConstructList)
			{
				var subConstructBasics = subConstruct.AllBasics as ConstructBasics;

				if (subConstructBasics == null)
				{
					continue;
				}

				var subPlatformCost = subConstructBasics.CalculateCost(queryType);

				plus.MaterialCost += subPlatformCost.MaterialCost;
				plus.ArmorCost += subPlatformCost.ArmorCost;
			}

			return plus;
		}


		/// <summary>
		/// Walks every block slot, skipping null slots and, for AliveOnly queries, dead blocks.
		/// Each block adds its cost to MaterialCost. The same amount is added to ArmorCost only for
		/// structural components or items whose inventory name starts with "Applique" or "Surge".
		/// For example, a structural block costing 5 adds 5 to both totals, while a non-structural
		/// block costing 20 adds only to material.
		/// </summary>
		protected PlatformResourceCost<float> CalculateUpdatedConstructCost(ValueQueryType queryType)
		{
			float matCost;

			var newCost = new PlatformResourceCost<float>(queryType, _buildState);

			if (!queryType.HasAFlagNoGarbage(ValueQueryType.IncludeContents))
			{
				// The entry is registered before the loop below fills it in; contents-inclusive
				// results are not registered.
				CostCalculations.Add(newCost);
			}

			int count = AliveAndDead.Count;

			for (int i = 0; i < count; i++)
			{
				var block = AliveAndDead.Blocks[i];

				if (!block || (!block.IsAlive && queryType.HasAFlagNoGarbage(ValueQueryType.AliveOnly)))
				{
					continue;
				}

				if (queryType.HasAFlagNoGarbage(ValueQueryType.IncludeContents))
				{
					matCost = block.GetBlockMaterialCost(ContentsCostType.Destructive);
				}
				else
				{
					matCost = block.item.Cost.Material;
				}

				newCost.MaterialCost += matCost;

				if (!block.item.ExtraSettings.StructuralComponent &&
				    !block.item.GetInventoryName().StartsWith("Applique") &&
				    !block.item.GetInventoryName().StartsWith("Surge"))
					continue;
				newCost.ArmorCost += matCost;
			}

			return newCost;
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			// Only the fast phase releases anything. Afterwards SubConstructList and _bounds are
			// null, so members that walk sub constructs or read bounds must not be called on this
			// module again.
			if (phase != CleanUpPhase.Fast)
			{
				return;
			}

			CMAIN = null;

			//clear space
			Dead = Dead.Clear();
			AliveAndDead = AliveAndDead.Clear();

			ElementStorage.Clear();


			SubConstructList.Clear();
			SubConstructList.TrimExcess();
			SubConstructList = null;

			AllSubconstructsBelowUs = AllSubconstructsBelowUs.DestroyList();
			_bounds.Clear();
			_bounds = null;
		}

		public BlockStorageDictionary3D<Block> ElementStorage { get; private set; }

		/// <summary>
		/// Reads the cell store directly, so it returns dead blocks as well, and null for empty
		/// cells.
		/// </summary>
		public Block this[int x, int y, int z] => GetBlockViaLocalPosition(x, y, z);

		/// <summary>
		/// Sum of ArrayPositionsUsed (cells filled) over alive blocks, while VolumeAliveUsed sums
		/// SizeInfo.Volume; InitialiseBlock, Repaired, BlockKilledButMaintainedInDesign and
		/// PermanentlyRemoveBlock keep both in step with IsAlive.
		/// </summary>
		public float VolumeOfFullAliveBlocksUsed { get; private set; }
		public float VolumeAliveUsed { get; private set; }

		//Accessor for size
		public Vector3i Size => _bounds.Size;

		public int sx => _bounds.Size.x;

		public int sy => _bounds.Size.y;

		public int sz => _bounds.Size.z;

		//center position
		public int middlex => (maxx_ + minx_) / 2;

		public int middley => (maxy_ + miny_) / 2;

		public int middlez => (maxz_ + minz_) / 2;

		public int minx_ => _bounds.Min.x;

		public int maxx_ => _bounds.Max.x;

		public int miny_ => _bounds.Min.y;

		public int maxy_ => _bounds.Max.y;

		public int minz_ => _bounds.Min.z;

		public int maxz_ => _bounds.Max.z;

		//each block that has been placed with no constraint to if it is dead or alive
		public BlockList AliveAndDead { get; private set; }

		public BlockList Dead { get; private set; }

		/// <summary>
		/// Volume of the bounding box in cells, not a count of blocks; for example, a 3×2×4 box
		/// gives 24.
		/// </summary>
		public int ArrayVolume()
		{
			return sx * sy * sz;
		}

		public BoundingBox GetBoundingBox()
		{
			return new BoundingBox(_construct.SafePosition, _construct.SafeRotation, minx_, miny_, minz_, maxx_, maxy_,
				maxz_);
		}

		//--------CONSTRUCTING THE CONSTRUCT-------//
		public bool AddBlock(Block B, Vector3i LP, Quaternion LR, int colorIndex, bool isPlacedAsAPrefab = false)
		{
			// Placed blocks always go through InitialiseBlock as alive and as a new placement.
			// With isDamaged false, InitialiseBlock cannot return null here. Prefab placements
			// skip the final optional initialisation stage. The method always returns true.
			B = InitialiseBlock(B, LP, LR, false, true, colorIndex);

			B.InitialiseAfterFirstPlaced(isPlacedAsAPrefab);

			if (!isPlacedAsAPrefab)
			{
				B.FinalOptionalInitialisationStage();
			}

			_construct.ChangeWhenBlockAddedOrRepaired(B, false);
			CMAIN.DesignChanged(DesignChangeType.BlockAddRemove);


			++_buildState;
			return true;
		}

		//Method for removal of blocks
		public void PermanentlyRemoveBlock(Block B, bool destroyBlock)
		{
			//remove from the main array

			RemoveBlockFromArray(B);

			// Cells are cleared first. An alive block has its volumes taken back and the construct
			// notified. A dead block is only taken off Dead, since its volumes were already
			// removed when it died. Either way it then leaves AliveAndDead and the bounds, using
			// the same corner points that AddToBounds added.
			if (B.IsAlive)
			{
				B.StateChanged(new BlockStateChange(BlockStateChangeType.LostFromWorld));
				//remove from alive
				B.IsAlive = false;
				_construct.ChangeWhenBlockDamagedOrRemoved(B, true);
				VolumeAliveUsed -= B.item.SizeInfo.Volume;
				VolumeOfFullAliveBlocksUsed -= B.item.SizeInfo.ArrayPositionsUsed;
			}
			else
			{
				B.StateChanged(new BlockStateChange(BlockStateChangeType.LostFromDeadList));
				//remove from dead
				Dead.Remove(B);
			}

			//From alive and dead it doesn't matter
			AliveAndDead.Remove(B);

			//Remove from bound box
			RemoveFromBounds(B);

			if (destroyBlock)
			{
				B.ActuallyGameObjectDotDestroyThisBlock();
			}

			CMAIN.DesignChanged(DesignChangeType.BlockAddRemove);

			++_buildState;
		}

		/// <summary>
		/// Depth-first walk that adds this construct only when it is not the main one, and skips
		/// any sub construct that does not exist or is destroyed, together with everything below
		/// it.
		/// </summary>
		public void GetSubConstructsBelowUsAndIncludingUs(List<SubConstruct> listToPopulate)
		{
			if (_construct == null)
			{
				return;
			}

			//Add outself
			if (!_construct.IsMain)
				listToPopulate.Add((SubConstruct) _construct);

			//Go through our sub elements
			foreach (var subConstruct in SubConstructList)
			{
				if (subConstruct.Exists && !subConstruct.Destroyed)
				{
					subConstruct.AllBasicsRestricted.GetSubConstructsBelowUsAndIncludingUs(listToPopulate);
				}
			}
		}

		/// <summary>
		/// Own alive volume plus that of every sub construct in the tree, found by recursion.
		/// </summary>
		public float GetVolumeOfAloveBlocksIncludingSubConstructable()
		{
			var base_ = 0f;
			for (var i = 0; i < SubConstructList.Count; i++)
			{
				var subConstruct = SubConstructList[i];
				base_ += subConstruct.AllBasicsRestricted.GetVolumeOfAloveBlocksIncludingSubConstructable();
			}

			return VolumeAliveUsed + base_;
		}

		public int GetVolumeOfFullAliveBlocksUsedIncludingSubConstructable()
		{
			var base_ = 0;
			for (var i = 0; i < SubConstructList.Count; i++)
			{
				var subConstruct = SubConstructList[i];
				base_ += subConstruct.AllBasicsRestricted.GetVolumeOfFullAliveBlocksUsedIncludingSubConstructable();
			}

			// The float counter of this level is truncated to int before the subtree sums are
			// added.
			return (int) VolumeOfFullAliveBlocksUsed + base_;
		}

		/// <summary>
		/// Covers the whole tree. With no blocks anywhere this is 0/0, which gives NaN.
		/// </summary>
		public float GetFractionAliveBlocksIncludingSubConstructables()
		{
			float aliveBlocks = GetNumberAliveBlocksIncludingSubConstructables();
			float deadBlocks = GetNumberDeadBlocksIncludingSubConstructables();

			return aliveBlocks / (aliveBlocks + deadBlocks);
		}

		//method which collects our collection of sub constructables attached to us
		public void GetSubConstructsBelowUs(List<SubConstruct> listToPopulate)
		{
			//cycle through our collection of subconstructs and add them to our list
			foreach (var subConstruct in SubConstructList)
			{
				subConstruct.AllBasicsRestricted.GetSubConstructsBelowUsAndIncludingUs(listToPopulate);
			}

			// The recursive result is checked against the AllSubconstructsBelowUs list kept by
			// AddSubConstructToList. Because the full count of listToPopulate is compared, passing
			// a list that is not empty also triggers the log.
			if (listToPopulate.Count != AllSubconstructsBelowUs.Count)
			{
				AdvLogger.LogError(
					$"Why did we count {listToPopulate.Count} sub constructs using the method when the property contains {AllSubconstructsBelowUs.Count} subobjects below us");
			}
		}

		/// <summary>
		/// Unlike GetSubConstructsBelowUsAndIncludingUs, this adds the main construct too and does
		/// not skip sub constructs that are missing or destroyed.
		/// </summary>
		public void GetAllConstructsBelowUsAndIncludingUs(List<AllConstruct> list)
		{
			list.Add(_construct);

			//cycle through our collection of subconstructs and add them to our list
			foreach (var subConstruct in SubConstructList)
			{
				subConstruct.AllBasicsRestricted.GetAllConstructsBelowUsAndIncludingUs(list);
			}
		}

		public void RemoveBlockFromArray(Block B)
		{
			//Get a list of the positions
			var length = 1;
			// length starts at 1 and GetPosition rewrites it through ref, so the loop visits every
			// cell the block occupies; the same pattern is used below for adding cells and for sub
			// construct positions.
			for (var i = 0; i < length; i++)
			{
				var pos = B.GetPosition(i, ref length);
				ElementStorage.RemoveAt(pos);
			}
		}

		public void AddBlockToArray(Block B)
		{
			//Get positions and add
			var length = 1;
			for (var i = 0; i < length; i++)
			{
				var pos = B.GetPosition(i, ref length);
				SetBlockViaLocalPosition(pos, B);
			}
		}

		//find a sub constructable at local position 
		public SubConstruct GetSubConstructableViaLocalPosition(Vector3i LP)
		{
			// Linear scan over each sub construct and each of its positions; the first match is
			// returned, or null if none matches.
			for (int i = 0; i < SubConstructList.Count; ++i)
			{
				var length = 1;
				for (var j = 0; j < length; j++)
				{
					var localPosition = SubConstructList[i].GetPosition(j, ref length);

					if (localPosition == LP)
						return SubConstructList[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Adds a subcontstructable to this construct
		/// </summary>
		public bool AddSubConstructable(SubConstruct newSubConstruct, Vector3i localPosition, Quaternion localRotation,
			int colorIndex)
		{
			++_buildState;

			//Check space
			if (GetBlockViaLocalPosition(localPosition))
			{
				// Placement fails without side effects on the tree if the cell holds any block,
				// dead or alive, or another sub construct.
				AdvLogger.LogInfo("A block already exists here- so you can't place this here.", LogOptions.LogToConsole);
				return false;
			}

			if (GetSubConstructableViaLocalPosition(localPosition) != null)
			{
				AdvLogger.LogInfo("A sub construct already exists here- so you can't place here",
					LogOptions.LogToConsole);
				return false;
			}

			// The new object is parented under ours at the given local pose before initialisation.
			// It is then built with empty serialised data and default blocks, its active block
			// finished, and the main construct notified.
			newSubConstruct.GameObject.ParentUp(_construct.GameObject, localPosition, localRotation);

			//Needs event scheduling due to the fact we can place subconstructables on subconstructables
			InitialiseSubConstructable(newSubConstruct, localPosition, localRotation, new MiscDataSerialisation(),
				new ConfigurationManagerComponentLinker(), true, colorIndex);
			newSubConstruct.ActiveBlock.FinalOptionalInitialisationStage();

			CMAIN.ChangeWhenSubConstructableAddedOrRepaired(newSubConstruct);

			CMAIN.DesignChanged(DesignChangeType.SubConstructChange);

			return true;
		}

		public void InitialiseSubConstructable(SubConstruct SC, Vector3i localPosition, Quaternion localRotation,
			MiscDataSerialisation serialisedData, ConfigurationManagerComponentLinker linker, bool startingBlockSpawn,
			int colorIndex)
		{
			// Stages run in a fixed order: Preinitialise, Stage1, optional default block spawn,
			// then Stage2. Only then is the sub construct registered in the lists and bounds, and
			// colliders are refreshed if physics exists. When blocks are spawned, colorIndex is
			// applied to the first uninitialised block only. Loading passes false, so no defaults
			// are spawned.
			SC.Preinitialise(CMAIN as MainConstruct, _construct, localPosition, localRotation);

			SC.InitialiseStage1(serialisedData, linker);

			if (startingBlockSpawn)
			{
				SC.InitialiseOptionalStage1p5SpawnDefaultBlocks();

				if (SC.UninitialisedBlocks.Count > 0)
					SC.UninitialisedBlocks[0].B.color = colorIndex;
			}

			SC.InitialiseStage2(serialisedData, linker);

			AddSubConstructToList(SC);
			// The sub construct extends the bounds by its single attachment cell;
			// SubconstructRemoved removes that same cell through SpawnedLocalPosition.
			AddToBounds(localPosition);

			CMAIN.PlatformPhysics?.CollidersChanged();
		}

		private void AddSubConstructToList(SubConstruct SC)
		{
			// The sub construct goes into this construct's direct list and flat list, and then
			// into the flat list of every ancestor. For example, with Main, A under Main and B
			// under A, adding C under B puts C in B's direct list and in the flat lists of B, A
			// and Main.
			SubConstructList.Add(SC);
			AllSubconstructsBelowUs.Add(SC);

			//Travel upwards and alert any elements that we have a new construct beweath them... (magic eh?)
			if (!_construct.HasParent) return;

			var sc = _construct.Parent;

			while (true)
			{
				sc.AllBasics.AllSubconstructsBelowUs.Add(SC);

				if (!sc.HasParent)
				{
					break;
				}

				sc = sc.Parent;
			}
		}

		public void SubconstructRemoved(SubConstruct subConstruct)
		{
			// Mirror of AddSubConstructToList: the sub construct is removed from the direct list,
			// the own flat list, the bounds and each ancestor's flat list, with an error logged
			// wherever the flat list does not hold it.
			SubConstructList.Remove(subConstruct);

			//Travel upwards and alert any elements that we do not longer have a construct beneath them...

			if (!AllSubconstructsBelowUs.Contains(subConstruct))
			{
				AdvLogger.LogError("Why was sub construct not referenced on us?");
			}
			else
			{
				AllSubconstructsBelowUs.Remove(subConstruct);
			}

			RemoveFromBounds(subConstruct.SpawnedLocalPosition);

			if (!_construct.HasParent) return;

			var c = _construct.Parent;

			while (true)
			{
				if (!c.AllBasics.AllSubconstructsBelowUs.Contains(subConstruct))
				{
					AdvLogger.LogError("Why was sub construct not referenced in the parent?");
				}
				else
				{
					c.AllBasics.AllSubconstructsBelowUs.Remove(subConstruct);
				}


				if (!c.HasParent)
				{
					break;
				}

				c = c.Parent;
			}
		}

		private void InitialiseOurSubs(ConfigurationManagerComponentLinker linker)
		{
			// In game the sub constructs come from child transforms under SubconstructableParent;
			// otherwise they come from the dummy game object's children. The static
			// IsLoadingBlueprint flag is set only around each initialisation, and loaded sub
			// constructs use their cached serialised data with no default blocks and colour 0.
			if (Constants.Get.IsInGame)
			{
				foreach (Transform childTransform in _construct.GameObject.SubconstructableParent)
				{
					AllConstructGameObject constructObject = childTransform.GetComponent<AllConstructGameObject>();
					if (constructObject.AllConstruct is SubConstruct)
					{
						Block.IsLoadingBlueprint = true;
						this.InitialiseSubConstructable((constructObject.AllConstruct as SubConstruct), (Vector3i) childTransform.localPosition,
							childTransform.localRotation, (constructObject.AllConstruct as SubConstruct).SerialisedDataCache, linker,
							false, 0);
						Block.IsLoadingBlueprint = false;
					}
				}

				return;
			}

			foreach (DummySubConstructGameObject dummySubConstructGameObject in
				((DummyAllConstructGameObject) _construct.GameObject).Children)
			{
				if (dummySubConstructGameObject.AllConstruct is SubConstruct)
				{
					Block.IsLoadingBlueprint = true;
					this.InitialiseSubConstructable(dummySubConstructGameObject.AllConstruct as SubConstruct,
						(Vector3i) dummySubConstructGameObject.THE_LOCAL_POSITION, dummySubConstructGameObject.THE_LOCAL_ROTATION,
						(dummySubConstructGameObject.AllConstruct as SubConstruct).SerialisedDataCache, linker, false,
						0);
					Block.IsLoadingBlueprint = false;
				}
			}
		}

		public virtual void InitialiseBlocksInConstructable(List<UninitialisedBlock> blocks, IExtraInfo extraInfo,
			ConfigurationManagerComponentLinker linker)
		{
			// Sub constructs are initialised before this construct's own blocks. Blocks are placed
			// dead where SpawnAlive is false. Extra info is handed out before any block loads its
			// state.
			InitialiseOurSubs(linker);

			foreach (var block in blocks)
			{
				block.B = InitialiseBlock(block.B, block.LP, block.LR, !block.SpawnAlive, false, block.B.color);
			}

			extraInfo.ProvideInfoToBlocks();

			foreach (var block in blocks)
			{
				block.B?.LoadWithoutState(block.SpawnAlive, block.SpawnInstructions);
			}

			// InitialiseBlock leaves a null slot for each damaged block rejected by the
			// interference check, and those slots are dropped here.
			AliveAndDead.Blocks.RemoveAll(t => t == null);
		}


		public void AddToBounds(Vector3i LP)
		{
			_bounds.Add(LP);
		}

		/// <summary>
		/// Multi-cell blocks add two opposite corners, the position minus the rotated SizeNeg and
		/// plus the rotated SizePos. For example, a block at the origin with SizeNeg (0,0,1),
		/// SizePos (0,0,2) and no rotation adds (0,0,-1) and (0,0,2). RemoveFromBounds(Block) takes
		/// away the same two points, so position and rotation must not change in between.
		/// </summary>
		public void AddToBounds(Block B)
		{
			if (B.item.SizeInfo.ArrayPositionsUsed > 1)
			{
				_bounds.Add(B.LocalPosition - B.LocalRotation * B.item.SizeInfo.SizeNeg);
				_bounds.Add(B.LocalPosition + B.LocalRotation * B.item.SizeInfo.SizePos);
			}
			else
				_bounds.Add(B.LocalPosition);
		}

		//method for blocks getting removed

		public void RemoveFromBounds(Vector3i LP)
		{
			_bounds.Remove(LP);
		}

		public void RemoveFromBounds(Block B)
		{
			if (B.item.SizeInfo.ArrayPositionsUsed > 1)
			{
				_bounds.Remove(B.LocalPosition - B.LocalRotation * B.item.SizeInfo.SizeNeg);
				_bounds.Remove(B.LocalPosition + B.LocalRotation * B.item.SizeInfo.SizePos);
			}
			else
				_bounds.Remove(B.LocalPosition);
		}

		public virtual Block InitialiseBlock(Block B, Vector3i LP, Quaternion LR, bool isDamaged, bool newPlacement,
			int colorIndex)
		{
			// Damaged blocks are checked for interference. On failure a null slot is added to
			// AliveAndDead and null is returned. Otherwise they are marked dead, go into Dead and
			// are left out of the volume counters. Every accepted block then gets its cells, list
			// entry and bounds.
			++_buildState;

			B.color = colorIndex;

			//dead block logic
			if (isDamaged)
			{
				if (!BuildChecks.LongBlockInterferenceChecker(_construct, LP, LR, B.item, false))
				{
					AdvLogger.LogError($"{B} could not be placed here, LongBlockInterferenceChecker denies it");
					AliveAndDead.Add(null);
					return null;
				}

				B.IsAlive = false;
				Dead.Add(B);
			}

			B.Initialise(CMAIN, _construct as ISubConstructBlock, LP, LR, newPlacement);

			//Add it to the list
			AddBlockToArray(B);

			AliveAndDead.Add(B);

			//Set up bound
			AddToBounds(B);

			//Count
			if (!isDamaged)
			{
				VolumeOfFullAliveBlocksUsed += B.item.SizeInfo.ArrayPositionsUsed;
				VolumeAliveUsed += B.item.SizeInfo.Volume;
			}

			return B;
		}


		//Call back from individual blocks to their playform
		public void Repaired(Block B)
		{
			// Counterpart of BlockKilledButMaintainedInDesign: the block leaves Dead and its
			// volumes are counted again; its cells and AliveAndDead entry were never removed.
			++_buildState;

			//remove from Dead
			Dead.Remove(B);

			//update volumes
			VolumeOfFullAliveBlocksUsed += B.item.SizeInfo.ArrayPositionsUsed;
			VolumeAliveUsed += B.item.SizeInfo.Volume;
		}

		public bool InBounds(int x, int y, int z)
		{
			// Both ends are inclusive.
			return (x >= minx_) && (y >= miny_) && (z >= minz_) && (x <= maxx_) && (y <= maxy_) && (z <= maxz_);
		}

		public bool InBounds(int x, int y, int z, int margin)
		{
			// The margin shrinks the box on every side; for example, min 0, max 10 and margin 2
			// accept 2 through 8, while a negative margin enlarges the box.
			return (x >= minx_ + margin) && (y >= miny_ + margin) && (z >= minz_ + margin) && (x <= maxx_ - margin) &&
			       (y <= maxy_ - margin) && (z <= maxz_ - margin);
		}

		public bool InBounds(Vector3i vect, int margin)
		{
			return InBounds(vect.x, vect.y, vect.z, margin);
		}

		public bool InBounds(Vector3i vect)
		{
			return InBounds(vect.x, vect.y, vect.z);
		}

		public Vector3i MakeInBounds(Vector3i vect)
		{
			// Clamps each axis to the inclusive bounds.
			vect.x = Mathf.Max(minx_, vect.x);
			vect.y = Mathf.Max(miny_, vect.y);
			vect.z = Mathf.Max(minz_, vect.z);

			vect.x = Mathf.Min(maxx_, vect.x);
			vect.y = Mathf.Min(maxy_, vect.y);
			vect.z = Mathf.Min(maxz_, vect.z);

			return vect;
		}

		public bool InBoundsGlobal(Vector3 gp)
		{
			var vect = GlobalToLocalRounded(gp);
			return InBounds(vect);
		}

		//Are we within the bounds of the ship using a specified margin
		public bool InBoundsGlobalMargin(Vector3 gp, int margin)
		{
			var vect = GlobalToLocalRounded(gp);
			return InBounds(vect, margin);
		}

		public Vector3 GetCentreOfUsedSpace()
		{
			// Integer division runs before conversion to float, so min 0 and max 5 give 2, not
			// 2.5.
			return new Vector3((maxx_ + minx_) / 2, (maxy_ + miny_) / 2, (maxz_ + minz_) / 2);
		}

		public Vector3 GetSizeOfUsedSpace()
		{
			// Max minus min on each axis, so a box a single cell wide gives 0 on that axis.
			return new Vector3(maxx_ - minx_, maxy_ - miny_, maxz_ - minz_);
		}

		public Vector3i GlobalToLocalRounded(Vector3 globalPosition)
		{
			return _construct.SafeGlobalToLocal(globalPosition);
		}

		[Obsolete("Use the thread safe methods on the construct itself")]
		public Vector3 LocalToGlobal(Vector3 localPosition)
		{
			return _construct.SafeLocalToGlobal(localPosition);
		}

		public Block GetAliveBlockInItemGroupViaLocalPosition(Vector3i v, int itemGroup)
		{
			return GetAliveBlockInItemGroupViaLocalPosition(v.x, v.y, v.z, itemGroup);
		}

		public Block GetAliveBlockInItemGroupViaLocalPosition(int x, int y, int z, int itemGroup)
		{
			// -1 never matches. Otherwise the cell must hold an alive block whose GetBlockType
			// equals itemGroup, or null is returned.
			if (itemGroup == -1)
			{
				return null;
			}

			Block ticket = GetAliveBlockViaLocalPosition(x, y, z);
			if (ticket != null)
			{
				if (ticket.GetBlockType() == itemGroup)
				{
					return ticket;
				}
			}

			return null;
		}

		public T GetAliveTypeInItemGroupViaLocalPosition<T>(Vector3i v, int itemGroup) where T : class
		{
			var alive = GetAliveBlockInItemGroupViaLocalPosition(v, itemGroup);

			if (alive != null)
			{
				return alive as T;
			}

			return null;
		}

		public Block GetAliveBlockViaLocalPosition(int x, int y, int z)
		{
			// Dead blocks read as null here.
			var bl = ElementStorage.Read(x, y, z);

			if ((null != bl) && bl.IsAlive)
				return bl;

			return null;
		}

		public Block GetAliveBlockViaLocalPosition(Vector3i v)
		{
			return GetAliveBlockViaLocalPosition(v.x, v.y, v.z);
		}

		public Block GetBlockViaLocalPosition(int x, int y, int z)
		{
			return ElementStorage.Read(x, y, z);
		}

		public T GetTypeViaLocalPosition<T>(Vector3i v) where T : class
		{
			var alive = GetBlockViaLocalPosition(v);
			return alive as T;
		}

		public bool IsLocalPositionFreeToBuildIn(Vector3i v)
		{
			return null == GetBlockViaLocalPosition(v);
		}

		public bool IsLocalPositionEmptyOrDead(int x, int y, int z)
		{
			// Cells outside the bounds count as empty; inside them the storage predicate accepts
			// either no block or a dead one.
			return !InBounds(x, y, z) || ElementStorage.Is(x, y, z, block => block == null || !block.IsAlive);
		}

		public bool IsLocalPositionEmptyOrDead(Vector3i v)
		{
			return IsLocalPositionEmptyOrDead(v.x, v.y, v.z);
		}

		public bool IsLocalPositionEmptyOrDeadOrIgnoringCollisions(Vector3i v)
		{
			var b = GetBlockViaLocalPosition(v);

			// Also true where the block ignores overlap checks, and no bounds test is made here.
			return null == b || !b.IsAlive || b.IgnoreOverlapCheck();
		}

		public Block GetBlockViaLocalPosition(Vector3i v)
		{
			return GetBlockViaLocalPosition(v.x, v.y, v.z);
		}

		public void SetBlockViaLocalPosition(int x, int y, int z, Block B)
		{
			// Cells are emptied through RemoveAt, never by writing null.
			if (null == B)
				throw new ArgumentNullException("The block cannot be null");

			ElementStorage.Write(x, y, z, B);
		}

		private void SetBlockViaLocalPosition(Vector3i LP, Block B)
		{
			if (null == B)
				throw new ArgumentNullException("The block cannot be null");

			ElementStorage.Write(LP, B);
		}

		public Block GetClosestBlockToGlobalPoint(Vector3 worldPos, bool allowNull = false, float maxDistance = 100f)
		{
			var cell = GlobalToLocalRounded(worldPos);

			return GetClosestBlockToLocalPoint(cell, allowNull, maxDistance);
		}

		public Block GetClosestBlockToLocalPoint(Vector3i cellPosition, bool allowNull = false, float maxDistance = 100f)
		{
			// Only alive blocks in the 11×11×11 cube around the cell (radius 5) are searched. The
			// farthest corner has a squared distance of 75 (about 8.66), so maxDistance only
			// narrows the search below that. Ties keep the first block found, in x, y, z loop
			// order. If nothing is found and allowNull is false, the first AliveAndDead entry is
			// returned, and it may be dead.
			float closestSqrDistance = maxDistance * maxDistance;
			Block result = null;
			int searchRadius = 5;
			for (int x = cellPosition.x - searchRadius; x <= cellPosition.x + searchRadius; x++)
			{
				for (int y = cellPosition.y - searchRadius; y <= cellPosition.y + searchRadius; y++)
				{
					for (int z = cellPosition.z - searchRadius; z <= cellPosition.z + searchRadius; z++)
					{
						Block block = ElementStorage.Read(x, y, z);
						if (null != block && block.IsAlive)
						{
							float sqrMagnitude = (new Vector3i(x, y, z) - cellPosition).sqrMagnitude;
							if (sqrMagnitude < closestSqrDistance)
							{
								closestSqrDistance = sqrMagnitude;
								result = block;
							}
						}
					}
				}
			}

			if (!allowNull)
			{
				if (result == null)
				{
					if (AliveAndDead != null && AliveAndDead.Count > 0)
					{
						result = AliveAndDead[0];
					}
				}
			}

			return result;
		}


		public virtual bool IsDamaged()
		{
			// True if any dead block exists here or anywhere in the sub construct tree.
			if (Dead.Count > 0)
				return true;

			foreach (var subConstruct in SubConstructList)
			{
				if (subConstruct.AllBasics.IsDamaged())
					return true;
			}

			return false;
		}

		public CanIPlaceResult CanIPlaceHere(Vector3i AP, Quaternion buildRotation, ItemDefinition item,
			bool returnTrueIfNoBlocksAlive = true, bool allowDisablingOfConnectionRules = true)
		{
			// An empty construct accepts any placement when the flag is set.
			if (returnTrueIfNoBlocksAlive && GetNumberAliveBlocks() == 0)
				return CanIPlaceResult.Yes;

			bool deadBlock = false;
			// When connection rules may be disabled and are inactive, canPlace starts true, so the
			// result is Yes whatever the neighbours are.
			bool canPlace = allowDisablingOfConnectionRules && !_construct.Main.ConnectionRules.RulesAreActive;
			var invLr = QuaternionSafe.Inverse(buildRotation);
			ElementStorage.ForEachNeighbour(AP, buildRotation, item.SizeInfo.SizePos, item.SizeInfo.SizeNeg,
				(block, vect) =>
				{
					// vect is in construct space. Rotating it by the inverse build rotation gives
					// the direction in the item's own frame, so it can be checked against the
					// item's attach directions; the neighbour's support check uses the unrotated
					// vect.
					var svect = invLr * vect;
					if (item.AttachDirections.Check(svect) || block.SupportedFromArrayDirection(vect))
					{
						if (block.IsAlive)
						{
							canPlace = true; //An alive block is here we can attach!
							return true; //end the loop
						}
						else
						{
							// A dead neighbour is noted, but the scan goes on in case an alive one
							// follows; results rank Yes over DeadBlock over NoBlock.
							deadBlock = true;
							return false;
						}
					}

					return false;
				}, support: item.SupportDirections);

			//We found a alive block means we can place
			if (canPlace)
				return CanIPlaceResult.Yes;

			//We found a dead block, and no alive blocks
			if (deadBlock)
				return CanIPlaceResult.DeadBlock;

			//All else fails we can't find any blocks
			return CanIPlaceResult.NoBlock;
		}

		//Should be called via the fixing blocks
		public void BlockKilledButMaintainedInDesign(Block B)
		{
			// The early return stops an already dead block from being counted twice. The block
			// stays in its cells and in AliveAndDead so it can later be repaired. The server sends
			// the damage to clients unless the main construct is being scrapped.
			if (!B.IsAlive)
				return;

			++_buildState;

			B.IsAlive = false;

			_construct.ChangeWhenBlockDamagedOrRemoved(B, false);

			Dead.Add(B);
			VolumeOfFullAliveBlocksUsed -= B.item.SizeInfo.ArrayPositionsUsed;
			VolumeAliveUsed -= B.item.SizeInfo.Volume;

			if (Net.IsServer && CMAIN.State != enumConstructableState.scrapping)
			{
				_construct.MP.RPCRequest_TurnToDamage(B);
			}
		}

		//Called to initialise optional settings
		public virtual void FinalInitalisationOfBlocks()
		{
			// Dead blocks are skipped in the first loop and handled in the second, so every block
			// gets this stage once.
			foreach (Block B in AliveAndDead.Blocks)
			{
				if (B.IsAlive) B.FinalOptionalInitialisationStage();
			}

			foreach (Block B in Dead.Blocks)
			{
				B.FinalOptionalInitialisationStage();
			}
		}

		#region EXPOSED BOUNDING BOX

		public Vector3i GetMax()
		{
			return _bounds.Max;
		}

		public Vector3i GetMin()
		{
			return _bounds.Min;
		}

		public Vector3i GetSize()
		{
			return _bounds.Size;
		}

		/// <summary>
		/// Length is the z extent, width x and height y.
		/// </summary>
		public float GetActualLength()
		{
			return _bounds.Size.z;
		}

		public float GetActualWidth()
		{
			return _bounds.Size.x;
		}

		public float GetActualHeight()
		{
			return _bounds.Size.y;
		}

		public float GetActualMaxDimension()
		{
			return Mathf.Max(GetActualLength(), Mathf.Max(GetActualHeight(), GetActualWidth()));
		}

		public int GetNumberDeadBlocksIncludingSubConstructables()
		{
			var out_ = GetNumberDeadBlocks();

			for (var i = 0; i < SubConstructList.Count; i++)
			{
				out_ += SubConstructList[i].AllBasicsRestricted.GetNumberDeadBlocksIncludingSubConstructables();
			}

			return out_;
		}

		public int GetNumberAliveBlocksIncludingSubConstructables()
		{
			var out_ = GetNumberAliveBlocks();

			for (var i = 0; i < SubConstructList.Count; i++)
			{
				out_ += SubConstructList[i].AllBasicsRestricted.GetNumberAliveBlocksIncludingSubConstructables();
			}

			return out_;
		}

		public int GetNumberBlocksIncludingSubConstructables()
		{
			var out_ = GetNumberBlocks();

			for (var i = 0; i < SubConstructList.Count; i++)
			{
				out_ += SubConstructList[i].AllBasicsRestricted.GetNumberBlocksIncludingSubConstructables();
			}

			return out_;
		}

		public float GetFractionAliveBlocks()
		{
			// With no blocks this is 0/0, which gives NaN.
			return (AliveAndDead.Count - Dead.Count) / (float) AliveAndDead.Count;
		}

		public int GetNumberAliveBlocks()
		{
			if (AliveAndDead != null && Dead != null)
			{
				return AliveAndDead.Count - Dead.Count;
			}
			else
			{
				return 0;
			}
		}

		public int GetNumberDeadBlocks()
		{
			return Dead.Count;
		}

		public int GetNumberBlocks()
		{
			return AliveAndDead.Count;
		}

		#endregion

		#region USEFUL METHODS

		/// <summary>
		/// Steps cell by cell from the cell after LocalPosition along localForward until it leaves
		/// the bounds. Empty and dead cells pass. An alive block passes only if it allows at least
		/// one requested band, so with every flag false any alive block blocks. For example,
		/// forward (0,0,1) from z 3 with max z 6 checks z 4, 5 and 6.
		/// </summary>
		public bool Helper_ClearLineOfSightOutOfVehicle(Vector3i LocalPosition, Vector3i localForward,
			bool isVisible = false, bool isIR = false, bool isRadar = false, bool isSonar = false, bool isExhaust = false)
		{
			LocalPosition += localForward;

			while (InBounds(LocalPosition))
			{
				var tb = ElementStorage.Read(LocalPosition.x, LocalPosition.y, LocalPosition.z);

				if (null != tb && tb.IsAlive)
				{
					if ((tb.item.ExtraSettings.AllowsExhaust && isExhaust)
					    || (tb.item.ExtraSettings.AllowsVisibleBandTransmission && isVisible)
					    || (tb.item.ExtraSettings.AllowsIrBandTransmission && isIR)
					    || (tb.item.ExtraSettings.AllowsRadarBandTransmission && isRadar)
					    || (tb.item.ExtraSettings.AllowsSonarBandTransmission && isSonar))
					{
					}
					else
					{
						return false;
					}
				}

				LocalPosition += localForward;
			}

			return true;
		}

		#endregion
	}
}
