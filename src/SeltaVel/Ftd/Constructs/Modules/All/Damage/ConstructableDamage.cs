/*
 * Finds the parts of a construct that are no longer joined to its main body and cuts them off. Cut
 * parts either become debris or, while connection rules are not yet in effect, are only flagged as
 * unsafe. When DoDamageCalcs is set, Perform runs as a phase-2 job and flood-fills the cells of
 * _elementStorage. The fill groups blocks into components, joined through any block, and alive
 * components, joined through alive blocks only; both are stored as contiguous ranges of _blocks.
 * FindWhichComponentsToDisconnect turns every range except the kept ones into Disconnection
 * slices, which the callback then feeds to ProcessDisconnections in capped batches. Separately, a
 * one-second fixed-update timer checks that each subconstruct still has its mounting spot.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Ftd.Constructs.Modules.All;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using SeltaVel.Ui.Special.PopUps;

namespace SeltaVel.Ftd.Constructs.Modules.All.Damage
{
	[ConstructModule(typeof (IDamage), typeof (IDamageRestricted))]
	public class ConstructableDamage : AllConstructModule, IDamage, IDamageRestricted, IRestrictedModuleInterface, IFullModuleInterface, IThreadTask
	{
		public static ILocFile _locFile;
		/// <summary>
		/// Time of the last flood fill. Perform waits at least one second after it before running
		/// again, and the undo commands built here are also given it.
		/// </summary>
		private readonly GameTime _lastCheckTime = new GameTime();
		/// <summary>
		/// Stamp written into _visited. Bumping it makes every cell count as unvisited without
		/// clearing the map. It starts at 1 and becomes 2 on the first fill, which
		/// DisconnectionHasEffects relies on.
		/// </summary>
		private int _iteration = 1;
		private ThreeDIntDictionary _visited;
		/// <summary>
		/// Every block found by the last fill, in visit order. Components and disconnections are
		/// index ranges into this list.
		/// </summary>
		private List<Block> _blocks;
		private List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component> _components;
		private List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component> _aliveComponents;
		/// <summary>
		/// Slices still to be separated. They are taken from the end, and Perform waits until this
		/// list is empty.
		/// </summary>
		private List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection> _disconnections;
		/// <summary>
		/// Fortresses and subconstructs keep the piece joined to their keystone; other constructs
		/// keep their largest piece.
		/// </summary>
		private bool _hasKeyStone;
		/// <summary>
		/// Makes a second Perform call return at once while one is still running.
		/// </summary>
		private JoinedLatch _latch = new JoinedLatch();
		/// <summary>
		/// Both the largest chunk AddDisconnection makes and the most blocks one
		/// ProcessDisconnections pass removes when separation has effects.
		/// </summary>
		public static int maxBlocksRemovedThisIteration = 400;
		private ITicker _checkSubConstructsTimer = (ITicker) new Ticker_GameTime(1f);
		private BlockStorageDictionary3D<Block> _elementStorage;
		private BlockList _allBlocks;
		private FlagFlagger _flagManager = new FlagFlagger();
		/// <summary>
		/// The six face directions used by the flood fill, set in the static constructor.
		/// </summary>
		private static readonly Vector3i[] _dirs;
		private ConstructableDamage.DisconnectCallback _callback;

		public virtual bool HasToBeFinishedAtTheEndOfThePhase
		{
			get
			{
				return false;
			}
		}

		public virtual bool HasToBeFinishedAtTheEndOfTheFrame
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Perform starts no new fill until this is true, so the result of one fill is fully
		/// separated before the next fill overwrites _blocks.
		/// </summary>
		public bool FinishedDisconnections
		{
			get
			{
				return this._disconnections.Count == 0;
			}
		}

		public ConstructableDamage(AllConstruct C)
		  : base(C)
		{
			enumConstructableTypes constructableType = C.GetConstructableType();
			// Only fortresses and subconstructs anchor on a keystone; see GetKeystone.
			this._hasKeyStone = constructableType == enumConstructableTypes.fortress || constructableType == enumConstructableTypes.subconstructable;
			this._callback = new ConstructableDamage.DisconnectCallback(this);
		}

		/// <summary>
		/// These two registrations are undone in CleanUp during the LinksToUsAndPools phase.
		/// </summary>
		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			GameEvents.Pool.Phases[2].AddJob<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage>(this);
			this._construct.Main.SchedulerRestricted.RegisterForFixedUpdateLast(new System.Action<ITimeStep>(this.RunFixedUpdate));
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.LinksToUsAndPools)
			{
				GameEvents.Pool.Phases[2].RemoveJob((IThreadTask)this);
				this._construct.Main.SchedulerRestricted.UnregisterForFixedUpdateLast(new System.Action<ITimeStep>(this.RunFixedUpdate));
			}
			else
			{
				// Only the Variables phase releases state, and it calls Clear on collections
				// created in LinkUpExternallyAfterBlocksInitialising, so it expects that method to
				// have run.
				if (phase != CleanUpPhase.Variables)
					return;
				this._elementStorage = (BlockStorageDictionary3D<Block>)null;
				this._allBlocks = (BlockList)null;
				this._visited.Clear();
				this._visited = (ThreeDIntDictionary)null;
				this._blocks.Clear();
				this._blocks = (List<Block>)null;
				this._components.Clear();
				this._components = (List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component>)null;
				this._aliveComponents.Clear();
				this._aliveComponents = (List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component>)null;
				this._disconnections.Clear();
				this._disconnections = (List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection>)null;
				this._flagManager.Clear();
			}
		}

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			this._elementStorage = this._construct.AllBasicsRestricted.ElementStorage;
			this._allBlocks = this._construct.AllBasicsRestricted.AliveAndDead;
			// Main constructs start with a larger visited map: 128 against 32.
			this._visited = new ThreeDIntDictionary(this._construct.IsMain ? 128 : 32);
			// Sized for every current block plus 16 spare slots, since a fill can add each block
			// once.
			this._blocks = new List<Block>(this._construct.AllBasics.AliveAndDead.Count + 16);
			this._components = new List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component>();
			this._aliveComponents = new List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component>();
			this._disconnections = new List<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection>();
		}

		public void Perform(ITimeStep dt)
		{
			// Another call is already running, so this one does nothing.
			if (!this._latch.NotJoinedThenJoin())
				return;
			try
			{
				// A fill runs only when a change is pending, no slices are left, at least a second
				// has passed (or a unit test is running), the construct is building or frozen, and
				// it has at least one alive block.
				if (this.DoDamageCalcs && this.FinishedDisconnections && ((double)this._lastCheckTime.Since >= 1.0 || Constants.Get.IsUnitTesting) && ((this._construct.State == enumConstructableState.building ? 1 : (this._construct.State == enumConstructableState.frozen ? 1 : 0)) != 0) && this._construct.AllBasicsRestricted.GetNumberAliveBlocks() > 0)
				{
					this._blocks.Clear();
					this._components.Clear();
					this._aliveComponents.Clear();
					this._lastCheckTime.Now();
					// Cleared before the fill, so a block change that arrives meanwhile sets it
					// again and triggers another pass.
					this.DoDamageCalcs = false;
					this.FindAllComponents();
					this.FindWhichComponentsToDisconnect();
					// Passes this fill's iteration along, so ProcessDisconnections can decide from
					// it whether separation takes effect.
					this._callback.Enqueue(this._iteration);
				}
			}
			finally
			{
				this._latch.Finished();
			}
		}

		/// <summary>
		/// Runs the subconstruct check at most once per second of game time, as set by the ticker.
		/// </summary>
		private void RunFixedUpdate(ITimeStep dt)
		{
			if (!this._checkSubConstructsTimer.CheckAndReset())
				return;
			this.CheckSubConstructsOnAMainConstruct(this._construct);
		}

		public override void BlockRemoved(Block B, SeltaVel.Common.Modules.Removed removeType)
		{
			this.DoDamageCalcs = true;
		}

		public override void BlockAdded(Block block, Added addType)
		{
			// While connection rules are active, adding a block does not start a new check;
			// removing one always does.
			if (this._construct.Main.ConnectionRulesRestricted.RulesAreActive)
				return;
			this.DoDamageCalcs = true;
		}

		public bool DoDamageCalcs { get; set; } = true;

		/// <summary>
		/// Picks the block the kept piece must contain. A subconstruct uses its live ActiveBlock,
		/// and a fortress uses its first turbine. Any other case, including a subconstruct whose
		/// ActiveBlock is dead, falls back to the first alive block in AliveAndDead. The result is
		/// None only when no block qualifies, for example when there are no alive blocks.
		/// </summary>
		public SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.KeyStoneType GetKeystone(out Block ks)
		{
			ks = (Block)null;
			if (this._construct.AllBasicsRestricted.GetNumberAliveBlocks() == 0)
				return SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.KeyStoneType.None;
			SubConstruct subConstruct;
			if (this._construct.GetConstructableType() == enumConstructableTypes.subconstructable && (subConstruct = this._construct as SubConstruct) != null)
			{
				if (subConstruct.ActiveBlock != null && subConstruct.ActiveBlock.IsAlive)
				{
					ks = subConstruct.ActiveBlock;
					return SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.KeyStoneType.ActiveBlockOrTurbine;
				}
			}
			else if (this._construct.GetConstructableType() == enumConstructableTypes.fortress && this._construct.Main.iBlockTypeStorage.FortressTurbinesStore.Count > 0)
			{
				ks = this._construct.Main.iBlockTypeStorage.FortressTurbinesStore.Blocks[0];
				return SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.KeyStoneType.ActiveBlockOrTurbine;
			}
			foreach (Block block in this._construct.AllBasicsRestricted.AliveAndDead.Blocks)
			{
				if (block.IsAlive)
				{
					ks = block;
					return SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.KeyStoneType.StandardBlock;
				}
			}
			return SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.KeyStoneType.None;
		}

		/// <summary>
		/// A cell counts as visited only if it holds the current stamp, so stamps left by earlier
		/// fills are ignored.
		/// </summary>
		private bool IsVisited(Vector3i v)
		{
			return this._visited.Read(v) == this._iteration;
		}

		private void Visit(Vector3i v)
		{
			this._visited.Write(v, this._iteration);
		}

		/// <summary>
		/// Fills from the keystone first, so that its piece becomes _components[0]. Then each block
		/// not yet reached starts a new component. Because FindComponent returns 0 for visited
		/// blocks, blocksCollected counts distinct blocks. The loop stops once that count reaches
		/// the block total; for example, with 500 blocks in one piece, it ends after the first
		/// fill.
		/// </summary>
		public void FindAllComponents()
		{
			++this._iteration;
			int blocksCollected = 0;
			if (this._hasKeyStone)
			{
				Block keystone;
				if (this.GetKeystone(out keystone) == SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.KeyStoneType.None)
				{
					// No keystone means the fill is abandoned, leaving no components, so
					// FindWhichComponentsToDisconnect removes nothing.
					AdvLogger.LogWarning(string.Format("Could not get keystone for |{0}", (object)this._construct.iMain.GetForce().Name));
					return;
				}
				blocksCollected += this.FindComponent(keystone);
			}
			for (int blockIndex = this._allBlocks.Count - 1; blockIndex >= 0 && blocksCollected < this._allBlocks.Count; --blockIndex)
			{
				// Guards against the list having become shorter than the index while the loop
				// runs.
				if (blockIndex < this._allBlocks.Count)
					blocksCollected += this.FindComponent(this._allBlocks[blockIndex]);
			}
		}

		/// <summary>
		/// Breadth-first fill from B over cells whose blocks join face to face, crossing both alive
		/// and dead blocks. An alive block hands off to FindAliveComponent, which drains its alive
		/// sub-flood first, so each alive component is one contiguous run inside this component's
		/// range of _blocks. The return value is the block count, and it is 0 for a null or
		/// already-visited start.
		/// </summary>
		public int FindComponent(Block B)
		{
			if (P.Active) AbstractModule<DamageProfile>.Instance.FloodFill.Start();
			try
			{
				if (B == (Block)null)
					return 0;
				Vector3i local_position;
				if (this.IsVisited(local_position = B.LocalPosition))
					return 0;
				this.Visit(local_position);
				// Fresh per component. The true flag's meaning is not shown here.
				Deque<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem> deque = new Deque<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem>(128, true);
				SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component component = new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component()
				{
					startIndex = this._blocks.Count
				};
				if (B.IsAlive)
					component.size += this.FindAliveComponent(B, deque);
				else
					deque.PushBack(new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem(local_position, B));
				while (deque.Count > 0)
				{
					SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem queueItem = deque.PopFront();
					local_position = queueItem.v;
					B = queueItem.B;
					// A block spanning several cells is queued once per cell, but it is added and
					// counted only from the cell at its own LocalPosition.
					if (B.LocalPosition == local_position)
					{
						this._blocks.Add(B);
						++component.size;
					}
					for (int index = 0; index < 6; ++index)
					{
						Vector3i direction = ConstructableDamage._dirs[index];
						Vector3i neighbourPosition = local_position + direction;
						if (!this.IsVisited(neighbourPosition))
						{
							Block neighbour;
							if (this._elementStorage.TryRead(neighbourPosition.x, neighbourPosition.y, neighbourPosition.z, out neighbour))
							{
								// Cells of the same block always join, so no face check is needed.
								if (neighbour != B)
								{
									bool isDegenerate;
									bool blockSupportsFace = B.AccessibleSupportedFromArrayDirection(-direction, out isDegenerate, true);
									bool neighbourIsDegenerate;
									bool neighbourSupportsFace = neighbour.AccessibleSupportedFromArrayDirection(direction, out neighbourIsDegenerate, true);
									// Two blocks join when both faces support each other or when
									// either face is degenerate; otherwise this neighbour is
									// skipped and may be reached through another side.
									if (!(blockSupportsFace & neighbourSupportsFace) && !(isDegenerate | neighbourIsDegenerate))
										continue;
								}
								this.Visit(neighbourPosition);
								if (neighbour.IsAlive)
									component.size += this.FindAliveComponent(neighbour, deque);
								else
									deque.PushBack(new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem(neighbourPosition, neighbour));
							}
						}
					}
				}
				this._components.Add(component);
				return component.size;
			}
			finally
			{
				if (P.Active) AbstractModule<DamageProfile>.Instance.FloodFill.Finish(-1f);
			}
		}

		/// <summary>
		/// Fill over alive blocks only. Alive neighbours go to the front of the shared deque and
		/// are counted in alivePending, while dead neighbours go to the back for FindComponent to
		/// continue from. The run is recorded in _aliveComponents, and its size is returned so the
		/// caller can add it to the enclosing component.
		/// </summary>
		public int FindAliveComponent(Block B, Deque<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem> deque)
		{
			SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component component = new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component()
			{
				startIndex = this._blocks.Count
			};
			Vector3i local_position = B.LocalPosition;
			deque.PushFront(new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem(local_position, B));
			// alivePending counts only the alive items pushed to the front, so this loop ends once the
			// alive sub-flood is exhausted and leaves the dead items at the back for
			// FindComponent.
			int alivePending = 1;
			while (alivePending > 0)
			{
				--alivePending;
				SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem queueItem = deque.PopFront();
				local_position = queueItem.v;
				B = queueItem.B;
				if (B.LocalPosition == local_position)
				{
					this._blocks.Add(B);
					++component.size;
				}
				for (int index = 0; index < 6; ++index)
				{
					Vector3i direction = ConstructableDamage._dirs[index];
					Vector3i neighbourPosition = local_position + direction;
					if (!this.IsVisited(neighbourPosition))
					{
						Block neighbour;
						if (this._elementStorage.TryRead(neighbourPosition.x, neighbourPosition.y, neighbourPosition.z, out neighbour))
						{
							if (neighbour != B)
							{
								bool isDegenerate;
								bool blockSupportsFace = B.AccessibleSupportedFromArrayDirection(-direction, out isDegenerate, true);
								bool neighbourIsDegenerate;
								bool neighbourSupportsFace = neighbour.AccessibleSupportedFromArrayDirection(direction, out neighbourIsDegenerate, true);
								if (!(blockSupportsFace & neighbourSupportsFace) && !(isDegenerate | neighbourIsDegenerate))
									continue;
							}
							this.Visit(neighbourPosition);
							if (neighbour.IsAlive)
							{
								deque.PushFront(new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem(neighbourPosition, neighbour));
								++alivePending;
							}
							else
								deque.PushBack(new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.QueueItem(neighbourPosition, neighbour));
						}
					}
				}
			}
			this._aliveComponents.Add(component);
			return component.size;
		}

		/// <summary>
		/// Splits a range into slices of at most maxBlocksRemovedThisIteration. For example, 950
		/// blocks from index 100 with a cap of 400 become (100, 400), (500, 400) and (900, 150). c
		/// is a struct copy, so the caller's component is unchanged.
		/// </summary>
		public void AddDisconnection(SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component c, bool maintainDesign)
		{
			while (c.size > ConstructableDamage.maxBlocksRemovedThisIteration)
			{
				this._disconnections.Add(new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection(c.startIndex, ConstructableDamage.maxBlocksRemovedThisIteration, maintainDesign));
				c.size -= ConstructableDamage.maxBlocksRemovedThisIteration;
				c.startIndex += ConstructableDamage.maxBlocksRemovedThisIteration;
			}
			if (c.size <= 0)
				return;
			this._disconnections.Add(new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection(c.startIndex, c.size, maintainDesign));
		}

		/// <summary>
		/// Keeps one component, either the keystone's at index 0 or the largest, and schedules all
		/// others with maintainDesign false. Within the kept range, it keeps one alive component
		/// and schedules the other alive components with maintainDesign true.
		/// </summary>
		public void FindWhichComponentsToDisconnect()
		{
			if (this._components.Count == 0)
				return;
			SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component keptComponent = this._components[0];
			if (!this._hasKeyStone)
			{
				foreach (SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component candidate in this._components)
				{
					// A strict greater-than, so of equal largest components the earliest is kept.
					if (candidate.size > keptComponent.size)
						keptComponent = candidate;
				}
			}
			int startIndex = keptComponent.startIndex;
			int keptEndIndex = keptComponent.startIndex + keptComponent.size;
			foreach (SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component c in this._components)
			{
				// Components are told apart by startIndex, which is unique because each one starts
				// where the previous one ended in _blocks.
				if (c.startIndex != startIndex)
					this.AddDisconnection(c, false);
			}
			if (this._aliveComponents.Count == 0)
				return;
			SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component mainAliveComponent = new SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component()
			{
				size = -1
			};
			if (this._hasKeyStone)
			{
				// The keystone fill runs first, so the first alive component is the one found from
				// the keystone when the keystone is alive.
				mainAliveComponent = this._aliveComponents[0];
			}
			else
			{
				foreach (SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component aliveComponent in this._aliveComponents)
				{
					// Only alive components whose start lies inside the kept component's range are
					// candidates.
					if (aliveComponent.startIndex >= startIndex && aliveComponent.startIndex < keptEndIndex && aliveComponent.size > mainAliveComponent.size)
						mainAliveComponent = aliveComponent;
				}
			}
			// No alive component lies inside the kept range, so nothing alive is split off.
			if (mainAliveComponent.size == -1)
				return;
			foreach (SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Component c in this._aliveComponents)
			{
				if (c.startIndex >= startIndex && c.startIndex < keptEndIndex && c.startIndex != mainAliveComponent.startIndex)
					this.AddDisconnection(c, true);
			}
		}

		public int EndangeredBlocks
		{
			get
			{
				return this._flagManager.EndangeredBlocks;
			}
		}

		/// <summary>
		/// Pops chunks from the end until the next one would take the removed count past
		/// maxBlocksRemovedThisIteration. A first chunk that is already too big still runs, because
		/// blocksRemoved starts at 0. Any remainder is retried a tenth of a second later.
		/// </summary>
		public int ProcessDisconnections(int iteration)
		{
			if (P.Active) AbstractModule<DamageProfile>.Instance.Separation.Start();
			int blocksRemoved = 0;
			try
			{
				if (this._disconnections == null)
					return blocksRemoved;
				if (this._disconnections.Count == 0)
				{
					this._flagManager.BeforeWeStart();
					this._flagManager.Done();
					return blocksRemoved;
				}
				this._flagManager.BeforeWeStart();
				while (this._disconnections.Count > 0)
				{
					// Slices are taken from the end, so RemoveAt does not shift the rest of the
					// list.
					SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection disconnection = this._disconnections[this._disconnections.Count - 1];
					int count = disconnection.count;
					// The cap applies only when separation has effects. Labelling only flags
					// blocks, so every slice is labelled in one pass.
					if (this.DisconnectionHasEffects(iteration) && count + blocksRemoved > ConstructableDamage.maxBlocksRemovedThisIteration)
						break;
					this.ProcessDisconnection(disconnection, iteration);
					this._disconnections.RemoveAt(this._disconnections.Count - 1);
					blocksRemoved += count;
				}
				int unsafeBlockCount = this._flagManager.Done();
				// On the first fill, unsafe blocks owned by this player's team turn connection
				// rules off and, in game, show a popup, instead of letting those blocks fall off.
				if (this._construct.Main.ConnectionRules.RulesAreRequested && unsafeBlockCount > 0 && iteration <= 2 && this._construct.GetTeam() == GAME_STATE.MyTeam)
				{
					if (Constants.Get.IsInGame)
						GuiPopUp.Instance.Add((IPopup)new PopupInfo(ConstructableDamage._locFile.Get("Popup_Warning", "Warning", true), ConstructableDamage._locFile.Format("Popup_Warning_Tip", "<color=magenta>{0} blocks are not properly connected. Connection rules have been turned off to give you a chance to fix the improperly connected blocks before they fall off.</color>", (object)unsafeBlockCount)));
					this._construct.Main.ConnectionRules.RequestRuleDeactivation();
				}
			}
			finally
			{
				if (P.Active) AbstractModule<DamageProfile>.Instance.Separation.Finish(-1f);
			}
			if (this._disconnections != null && this._disconnections.Count > 0)
				CoroutineLaunch.Invoke((System.Action)(() => this.ProcessDisconnections(iteration)), 1f / 10f);
			return blocksRemoved;
		}

		/// <summary>
		/// Drops the fill result and any pending slices, so FinishedDisconnections becomes true and
		/// the next Perform can refill from scratch.
		/// </summary>
		public void ResetEverythingInCaseOfCorruption()
		{
			this._blocks.Clear();
			this._disconnections.Clear();
			this._aliveComponents.Clear();
			this._components.Clear();
		}

		private void ProcessDisconnection(SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection disconnection, int iteration)
		{
			if (this.DisconnectionHasEffects(iteration))
				this.StickBlocksIntoDebris(disconnection);
			else
				this.LabelUnsafeBlocks(disconnection);
		}

		/// <summary>
		/// True only while connection rules are active and after the first fill. _iteration is 2 on
		/// the first fill, so that fill only labels blocks and later fills separate them.
		/// </summary>
		public bool DisconnectionHasEffects(int iteration)
		{
			return this._construct.Main.ConnectionRules.RulesAreActive && iteration > 2;
		}

		/// <summary>
		/// Flags the slice's blocks through _flagManager without removing them. Leading deleted
		/// blocks are skipped first. On an exception the range is logged, all state is reset and
		/// the exception is rethrown.
		/// </summary>
		private void LabelUnsafeBlocks(SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection disconnection)
		{
			int count = disconnection.count;
			int startIndex = disconnection.startIndex;
			int endIndex = startIndex + count;
			try
			{
				while (startIndex < endIndex && this._blocks[startIndex].IsDeleted)
					++startIndex;
			}
			catch (Exception ex)
			{
				AdvLogger.LogException(string.Format("Position 1 _blocks.Count={0} begin={1} end={2} disconnection.count={3} disconnection.startIndex={4}", (object)this._blocks.Count, (object)startIndex, (object)endIndex, (object)disconnection.count, (object)disconnection.startIndex), ex);
				this.ResetEverythingInCaseOfCorruption();
				throw;
			}
			if (startIndex >= endIndex)
				return;
			try
			{
				for (int index = startIndex; index < endIndex; ++index)
					this._flagManager.FlagThis(this._blocks[index]);
			}
			catch (Exception ex)
			{
				AdvLogger.LogException(string.Format("Position 2 _blocks.Count={0} begin={1} end={2} disconnection.count={3} disconnection.startIndex={4}", (object)this._blocks.Count, (object)startIndex, (object)endIndex, (object)disconnection.count, (object)disconnection.startIndex), ex);
				this.ResetEverythingInCaseOfCorruption();
				throw;
			}
		}

		/// <summary>
		/// Removes a slice from the construct. Blocks split off while keeping the design are
		/// credited to the damager and other blocks to the gunner reward, falling back to the
		/// gunner reward when the damager is null. Slices of up to 2 blocks separate one by one.
		/// Larger slices first build a shared debris object, then separate each block with the last
		/// argument true.
		/// </summary>
		private void StickBlocksIntoDebris(SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage.Disconnection disconnection)
		{
			SeltaVel.Ftd.DamageLogging.IDamageLogger debris = disconnection.maintainDesign ? this._construct.GetDamager() : this._construct.GetGunnerReward();
			if (debris == null)
				debris = this._construct.GetGunnerReward();
			SeltaVel.Ftd.DamageLogging.IDamageLogger reward = debris;
			int count = disconnection.count;
			int startIndex = disconnection.startIndex;
			int endIndex = startIndex + count;
			try
			{
				while (startIndex < endIndex && this._blocks[startIndex].IsDeleted)
					++startIndex;
			}
			catch (Exception ex)
			{
				AdvLogger.LogException(string.Format("Position 1 _blocks.Count={0} begin={1} end={2} disconnection.count={3} disconnection.startIndex={4}", (object)this._blocks.Count, (object)startIndex, (object)endIndex, (object)disconnection.count, (object)disconnection.startIndex), ex);
				this.ResetEverythingInCaseOfCorruption();
				throw;
			}
			if (startIndex >= endIndex)
				return;
			// When blocks separate without keeping the design, in game on a non-client, the change
			// is recorded as a DisconnectionCommand over the trimmed range.
			if (!disconnection.maintainDesign && Constants.Get.IsInGame && !Net.IsClient)
			{
				// GetRange covers the trimmed range, from the first non-deleted block up to endIndex.
				new DisconnectionCommand(this._construct, this._blocks.GetRange(startIndex, endIndex - startIndex), this._lastCheckTime).Apply();
			}
			// Uses the untrimmed count, so a 3-block slice whose first block is deleted still
			// takes the debris path.
			if (count <= 2)
			{
				try
				{
					int blockIndex = startIndex;
					for (; blockIndex < endIndex; ++blockIndex)
						this._blocks[blockIndex].SeparateBlock(reward, disconnection.maintainDesign, false);
				}
				catch (Exception ex)
				{
					AdvLogger.LogException(string.Format("Position 2 _blocks.Count={0} begin={1} end={2} disconnection.count={3} disconnection.startIndex={4}", (object)this._blocks.Count, (object)startIndex, (object)endIndex, (object)disconnection.count, (object)disconnection.startIndex), ex);
					this.ResetEverythingInCaseOfCorruption();
					throw;
				}
			}
			else
			{
				if (!Constants.Get.IsUnitTesting)
				{
					try
					{
						// The debris is placed at the first block that is not deleted.
						Debris debrisForMultipleBlocks = this._construct.CreateDebrisForMultipleBlocks(this._blocks[startIndex].GameWorldPosition, this._blocks[startIndex].GameWorldRotation, 10f);
						int index = startIndex;
						// Stops at the first block the debris refuses with TooManyOnDebris; the
						// loop below still separates every block in the range.
						while (index < endIndex && this._blocks[index].GenOnDebris(debrisForMultipleBlocks) != DamagePoolReturnCode.TooManyOnDebris)
							++index;
						this._construct.FinaliseDebris(debrisForMultipleBlocks);
					}
					catch (Exception ex)
					{
						AdvLogger.LogException(string.Format("Position 3 _blocks.Count={0} begin={1} end={2} disconnection.count={3} disconnection.startIndex={4}", (object)this._blocks.Count, (object)startIndex, (object)endIndex, (object)disconnection.count, (object)disconnection.startIndex), ex);
						this.ResetEverythingInCaseOfCorruption();
						throw;
					}
				}
				try
				{
					int index = startIndex;
					for (; index < endIndex; ++index)
						this._blocks[index].SeparateBlock(reward, disconnection.maintainDesign, true);
				}
				catch (Exception ex)
				{
					AdvLogger.LogException(string.Format("Position 4 _blocks.Count={0} begin={1} end={2} disconnection.count={3} disconnection.startIndex={4}", (object)this._blocks.Count, (object)startIndex, (object)endIndex, (object)disconnection.count, (object)disconnection.startIndex), ex);
					this.ResetEverythingInCaseOfCorruption();
					throw;
				}
			}
			// Separation changed the construct's shape, so its physics colliders are told to
			// update.
			this._construct.iMain.PlatformPhysicsRestricted.CollidersChanged();
		}

		/// <summary>
		/// For each subconstruct, checks whether its active block could still be placed at its
		/// spawn position on the parent. While connection rules are off, a failed check only flags
		/// the block and adds the subconstruct's block count to SubobjectBrokenBlocks. While the
		/// rules are on, a missing mount destroys the subconstruct and a dead mount damages all of
		/// it.
		/// </summary>
		public void CheckSubConstructsOnAMainConstruct(AllConstruct parentConstruct)
		{
			if (parentConstruct == null)
				return;
			this._flagManager.SubobjectBrokenBlocks = 0;
			for (int index = 0; index < parentConstruct.AllBasicsRestricted.SubConstructList.Count; ++index)
			{
				SubConstruct subConstruct = parentConstruct.AllBasicsRestricted.SubConstructList[index];
				CanIPlaceResult canIPlaceResult = parentConstruct.AllBasics.CanIPlaceHere(subConstruct.SpawnedLocalPosition, subConstruct.SpawnedLocalRotation, subConstruct.ActiveBlock.item, false, false);
				if (!this._construct.Main.ConnectionRules.RulesAreActive)
				{
					if (canIPlaceResult == CanIPlaceResult.Yes)
					{
						subConstruct.ActiveBlock.RemoveFlag(ShaderFlagCollection.FlagBrokeSubConnectionForbidden, true);
					}
					else
					{
						this._flagManager.SubobjectBrokenBlocks += subConstruct.AllBasics.AliveAndDead.Count;
						subConstruct.ActiveBlock.AddFlag(ShaderFlagCollection.FlagBrokeSubConnectionForbidden, true);
					}
				}
				else
				{
					switch (canIPlaceResult)
					{
						case CanIPlaceResult.NoBlock:
							// On a non-client with nothing to redo, the removal is chained after
							// the latest command that caused a disconnection, but only on that
							// command's first execution.
							if (!Net.IsClient && !this._construct.Main.undoRedo.CanRedo())
							{
								Command command1 = this._construct.Main.undoRedo.Container.FindCommandBackwards<Command>((Predicate<Command>)(x => x is ICauseOfDisconnection));
								if (command1 != null && command1.IsFirstExecute)
								{
									ICommand command2 = command1.GetLast();
									RemoveSCCommand removeScCommand = new RemoveSCCommand(parentConstruct, subConstruct.SpawnedLocalPosition, this._lastCheckTime);
									command2.Next = (Command)removeScCommand;
								}
							}
							subConstruct.DestroyEverything();
							break;
						case CanIPlaceResult.DeadBlock:
							subConstruct.DamageEverything();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Fills the direction table used by the flood fill and loads the popup text file.
		/// </summary>
		static ConstructableDamage()
		{
			ConstructableDamage._dirs = new Vector3i[6]
			{
		Vector3i.forward,
		Vector3i.back,
		Vector3i.up,
		Vector3i.down,
		Vector3i.right,
		Vector3i.left
			};
			ConstructableDamage._locFile = Loc.GetFile("Modules_ConstructableDamage");
		}

		public enum KeyStoneType
		{
			None,
			StandardBlock,
			ActiveBlockOrTurbine,
		}

		/// <summary>
		/// A slice of _blocks to separate, beginning at startIndex. maintainDesign is true for
		/// alive pieces split off inside the kept component.
		/// </summary>
		public struct Disconnection
		{
			public int startIndex;
			public int count;
			public bool maintainDesign;

			public Disconnection(int startIndex, int count, bool maintainDesign)
			{
				this.startIndex = startIndex;
				this.count = count;
				this.maintainDesign = maintainDesign;
			}
		}

		/// <summary>
		/// One queued cell: v is the cell position and B the block occupying it, which for
		/// multi-cell blocks may differ from B.LocalPosition.
		/// </summary>
		public struct QueueItem
		{
			public Vector3i v;
			public Block B;

			public QueueItem(Vector3i v, Block B)
			{
				this.v = v;
				this.B = B;
			}
		}

		/// <summary>
		/// Carries a queued iteration number to ProcessDisconnections on the owning module.
		/// </summary>
		public class DisconnectCallback : CallbackWithObject<SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage, int>
		{
			public DisconnectCallback(SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage obj)
			  : base(obj)
			{
			}

			protected override void ApplyTo(SeltaVel.Ftd.Constructs.Modules.All.Damage.ConstructableDamage obj, int iteration)
			{
				obj.ProcessDisconnections(iteration);
			}
		}

		/// <summary>
		/// A run of size blocks in _blocks beginning at startIndex.
		/// </summary>
		public struct Component
		{
			public int startIndex;
			public int size;
		}
	}
}
