/*
 * Base for constructs mounted on a parent construct, such as turrets. Preinitialise records the
 * main and parent construct, the spawn pose and the orientation, and registers the instance in the
 * main construct's per-index list. Team, state, damage logging and gunner reward all defer to that
 * main construct. On each fixed update after initialisation the active block is checked: if none
 * exists the whole sub-construct is destroyed, and if it is dead its blocks become debris and are
 * separated, recursing into child sub-constructs.
 */
using System;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Modules;
using SeltaVel.Common.Overlaps;
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Ftd.Constructs.Modules.All.Projections;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Modding;
using SeltaVel.PlayerProfiles;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Modding.Types;
using UnityEngine;

public abstract class SubConstruct : AllConstruct, ISubConstruct, ISubConstructBlock, IAllConstructBlock, ICastableParent, ICastableEntity, IOverlapObject
{
	public const int MAX_STACKING_LEVEL = 25;
	public override int StackingLevel { get; protected set; } = 0;
	/// <summary>
	/// Walks up the parents to the one whose parent is the main construct; a sub-construct mounted
	/// directly on the main construct returns itself.
	/// </summary>
	public SubConstruct RootSubConstruct
	{
		get
		{
			if (!Parent.IsMain)
			{
				return ((SubConstruct)Parent).RootSubConstruct;
			}
			return this;
		}
	}

	public ISubConstructableProjectionRestricted ProjectionRestricted
	{
		get
		{
			return Projection;
		}
	}

	/// <summary>
	/// Resolved from the module dictionary on first use and then cached; CONSTRUCT registers the
	/// module that this property reads.
	/// </summary>
	public ISubConstructableProjection Projection
	{
		get
		{
			if (_projection != null)
			{
				return _projection;
			}
			_projection = ModuleDictionary.GetInterface<ISubConstructableProjection>();
			return _projection;
		}
	}

	public override Vector3i MinBoundingBoxInMainArray
	{
		get
		{
			return Projection.MinBoundingBoxInMainArray;
		}
	}

	public override Vector3i MaxBoundingBoxInMainArray
	{
		get
		{
			return Projection.MaxBoundingBoxInMainArray;
		}
	}

	public Quaternion SafeLocalRotation
	{
		get
		{
			return GameObject.SafeLocalRotation;
		}
	}

	public Vector3 SafeLocalPosition
	{
		get
		{
			return GameObject.SafeLocalPosition;
		}
	}

	public override void ItemSet()
	{
		SubConstructName = Item.DisplayName.ToString();
	}

	public override AllConstruct Parent
	{
		get
		{
			return _Parent;
		}
	}

	public override ObjectId GetTeam()
	{
		return Main.GetTeam();
	}

	public override bool GetTeamProtected()
	{
		return Main.GetTeamProtected();
	}

	public string SubConstructName
	{
		get
		{
			return _subConstructName;
		}
		set
		{
			// Null or empty names fall back to the default label.
			if (string.IsNullOrEmpty(value))
			{
				_subConstructName = "Subconstruct";
				return;
			}
			_subConstructName = value;
		}
	}

	private ISubConstructableProjection _projection;
	public MiscDataSerialisation SerialisedDataCache = new MiscDataSerialisation();
	private string _subConstructName = "Subconstruct";
	private MainConstruct _Main = null;
	private AllConstruct _Parent = null;

	public override void CONSTRUCT(Force force, IGlobalPosition globalPosition, CreatorDetails details)
	{
		base.CONSTRUCT(force, globalPosition, details);
		ModuleDictionary.Add<SubConstructableProjection, ISubConstructableProjection, ISubConstructableProjectionRestricted>(new SubConstructableProjection(this));
	}

	public Block ActiveBlock { get; private set; }

	public Vector3i SpawnedLocalPosition { get; private set; }

	public Quaternion SpawnedLocalRotation { get; private set; }

	public Orientations orientation { get; private set; }

	public virtual void PlacedAsSubObject()
	{
	}

	/// <summary>
	/// Runs only once per instance; later calls return at once because m_IsPreinitialiseOK is set.
	/// </summary>
	public void Preinitialise(MainConstruct C, AllConstruct parentConstruct, SeltaVel.Core.Types.Vector3i localPosition, Quaternion localRotation)
	{
		if (m_IsPreinitialiseOK) return;
		_Main = C;
		_Parent = parentConstruct;
		SpawnedLocalPosition = localPosition;
		SpawnedLocalRotation = localRotation;
		// The orientation comes from the direction in which the spawn rotation turns local up;
		// unmatched results become NULL.
		orientation = OrientationCalcs.DetermineBlockOrientation((SpawnedLocalRotation * Vector3.up)) switch
		{
			enumBlockOrientations.forwards => Orientations.Forwards,
			enumBlockOrientations.backwards => Orientations.Backwards,
			enumBlockOrientations.left => Orientations.Left,
			enumBlockOrientations.right => Orientations.Right,
			enumBlockOrientations.up => Orientations.Up,
			enumBlockOrientations.down => Orientations.Down,
			_ => Orientations.NULL
		};
		SubConstructableMotorBuff = 1f;
		// An index of zero or less means none has been assigned, so a new one is taken from the
		// main construct.
		if (PersistentSubConstructIndex <= 0)
		{
			PersistentSubConstructIndex = _Main.GetNewSubConstructIndex();
		}
		// Pads the list with nulls until the index is valid: index 5 with Count 3 adds three
		// nulls, giving Count 6, and slot 5 then holds this instance.
		while (PersistentSubConstructIndex >= _Main.AllSubConstructsPerIndex.Count)
		{
			_Main.AllSubConstructsPerIndex.Add(null);
		}
		_Main.AllSubConstructsPerIndex[PersistentSubConstructIndex] = this;

		m_IsPreinitialiseOK = true;
	}

	public override bool IsMain
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Refreshes ActiveBlock after the base stage has run.
	/// </summary>
	public override void InitialiseStage1(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
	{
		base.InitialiseStage1(data, linker);
		GetActiveBlock();
	}

	public float SubConstructableMotorBuff { get; set;}

	public override void InitialiseStage2(MiscDataSerialisation data, ConfigurationManagerComponentLinker linker)
	{
		base.InitialiseStage2(data, linker);
		GetActiveBlock();
	}

	public override enumConstructableTypes GetConstructableType()
	{
		return enumConstructableTypes.subconstructable;
	}

	public virtual enumSubConstructableTypes GetSubConstructableType()
	{
		return enumSubConstructableTypes.Unknown;
	}

	public Block GetActiveBlock()
	{
		// Scans alive and dead blocks, so a destroyed active block is still found. The result is
		// null when no block has the active-block item type.
		ActiveBlock = AllBasics.AliveAndDead.Blocks.FirstOrDefault((Block t) => t.item.ItemType == enumItemType.subconstructableActiveBlock);
		return ActiveBlock;
	}

	public override void FixedUpdate(ITimeStep dt)
	{
		if (Destroyed) return;
		base.FixedUpdate(dt);
		// Destruction is assessed only once the sub-construct is fully initialised, so a
		// half-built one is not wiped.
		if (InitialisationState == enumConstrutableInitialisationState.initialised)
		{
			AssessDestroySubConstructable();
		}
	}

	public void AssessDestroySubConstructable()
	{
		// Clients skip this step; only non-client instances decide destruction.
		if (!Net.IsClient)
		{
			if (ActiveBlock == null)
			{
				GetActiveBlock();
				// If there is still no active block after a fresh lookup, the sub-construct is
				// removed entirely. The return also skips the alive check for this tick.
				if (ActiveBlock == null)
				{
					DestroyEverything();
				}
				return;
			}
			// A dead active block causes damage rather than a wipe, and the design is kept when
			// blocks are separated.
			if (!ActiveBlock.IsAlive)
			{
				DamageEverything();
			}
		}
	}

	public void DamageEverything()
	{
		if (Destroyed) return;
		// Stops when no block is alive here or in nested sub-constructs, so later ticks after
		// everything has been separated do nothing.
		if (AllBasics.GetNumberAliveBlocksIncludingSubConstructables() == 0) return;
		RefundBlocksAndMoveToDebris_Recursive(true);
	}

	public void DestroyEverything()
	{
		if (Destroyed) return;
		RefundBlocksAndMoveToDebris_Recursive(false);
		DestroyCompletely(DestroyReason.Wiped, true);
	}

	private void RefundBlocksAndMoveToDebris_Recursive(bool maintainDesign)
	{
		if (Destroyed) return;
		// Design-keeping damage passes 20 as the debris value, and a full wipe passes 5.
		int debrisValue = maintainDesign ? 20 : 5;
		if (AllBasics.GetNumberAliveBlocks() > 0)
		{
			// Both loops below use this one copy, so they visit the same blocks.
			List<Block> deepCopyOfList = AllBasicsRestricted.AliveAndDead.GetDeepCopyOfList();
			if (deepCopyOfList.Count > 0)
			{
				// One debris object is anchored at the first listed block's world position and
				// rotation.
				Debris debris = CreateDebrisForMultipleBlocks(deepCopyOfList[0].GameWorldPosition, deepCopyOfList[0].GameWorldRotation, (float)debrisValue);
				foreach (Block block in deepCopyOfList)
				{
					// Dead blocks are skipped. Once the debris reports too many blocks no more are
					// added, but every alive block is still separated below.
					if (block.IsAlive && block.GenOnDebris(debris) == DamagePoolReturnCode.TooManyOnDebris)
					{
						break;
					}
				}
				FinaliseDebris(debris);
				foreach (Block separatedBlock in deepCopyOfList)
				{
					if (separatedBlock.IsAlive)
					{
						separatedBlock.SeparateBlock(Main.GunnerReward, maintainDesign, true);
					}
				}
			}
		}
		// Child sub-constructs are processed after this one's own blocks, with the same
		// maintainDesign flag.
		foreach (SubConstruct subConstruct in AllBasicsRestricted.SubConstructList)
		{
			subConstruct.RefundBlocksAndMoveToDebris_Recursive(maintainDesign);
		}
	}

	public override void DestroyCompletely(DestroyReason reason, bool clientsToDestroyAlso = true)
	{
		// The steps run in this order: detach from the parent, clear this index slot, tell
		// clients, run base destruction, then have the main construct's physics refresh its
		// colliders.
		Parent?.AllBasicsRestricted.SubconstructRemoved(this);
		if (Main != null)
		{
			Main.AllSubConstructsPerIndex[PersistentSubConstructIndex] = null;
		}
		if (Net.IsServer & clientsToDestroyAlso)
		{
			NetworkView.RPC("Client_DestroyCompletelySub", RPCMode.Others);
		}
		base.DestroyCompletely(reason, clientsToDestroyAlso);
		if (Main != null && Main.PlatformPhysics != null)
		{
			Main.PlatformPhysics.CollidersChanged();
		}
	}
	
	private bool m_IsPreinitialiseOK = false;

	public override IMainConstructBlock iMain
	{
		get
		{
			return Main;
		}
	} 

	public override MainConstruct Main
	{
		get
		{
			return _Main;
		}
	}

	public override IDamageLogger GetGunnerReward()
	{
		return Main.GetGunnerReward();
	}

	public override enumConstructableState State
	{
		get
		{
			return Main.State;
		}
		set
		{
			Main.State = value;
		}
	}

	public override IDamageLogger GetDamager()
	{
		return Main.GetDamager();
	}

	public override void SpawnGameObject(IGlobalPosition globalPosition)
	{
		if (!Constants.Get.IsUnitTesting)
		{
			GameObject = new GameObject().AddComponent<SubConstructGameObject>();
			GameObject.AllConstruct = this;
		}
		else
		{
			GameObject = new DummySubConstructGameObject();
			GameObject.AllConstruct = this;
		}
	}

	/// <summary>
	/// ii is a cell index within a multi-cell item, and max receives the cell count. The index
	/// splits as x=ii%dz, y=(ii/dz)%dy and z=ii/(dy*dz). Then x and z swap, SizeNeg is subtracted,
	/// and the result is laid along the spawn rotation's right, up and forward axes. For example,
	/// dims (2,1,3) with ii 2 gives (2,0,0), which becomes (0,0,2) after the swap.
	/// </summary>
	public Vector3i GetPosition(int ii, ref int max)
	{
		Vector3i spawnedLocalPosition = SpawnedLocalPosition;
		Vector3i finalPosition = spawnedLocalPosition;
		if (Item.SizeInfo.ArrayPositionsUsed > 1)
		{
			Vector3i upAxis = (Vector3i)(SpawnedLocalRotation * Vector3.up);
			Vector3i rightAxis = (Vector3i)(SpawnedLocalRotation * Vector3.right);
			Vector3i forwardAxis = (Vector3i)(SpawnedLocalRotation * Vector3.forward);
			max = Item.SizeInfo.ArrayPositionsUsed;
			Vector3i dimensions = Item.SizeInfo.Dimensions;
			Vector3i cellOffset = new Vector3i(ii % dimensions.z, ii / dimensions.z % dimensions.y, ii / (dimensions.y * dimensions.z));
			cellOffset = new Vector3i(cellOffset.z, cellOffset.y, cellOffset.x);
			cellOffset -= Item.SizeInfo.SizeNeg;
			finalPosition += upAxis * cellOffset.y + rightAxis * cellOffset.x + forwardAxis * cellOffset.z;
		}
		else
		{
			// Single-cell items report one cell and stay at the spawn position.
			max = 1;
		}
		return finalPosition;
	}
}
