/*
 * Decides which dead block a repair source may fix next, and carries out the repair.
 * WhichBlockCanIRepair rejects destroyed, scrapping, client-side or unbuildable constructs and
 * unaffordable stubs, then lets CheckAConstructableForRepairs claim a block on the construct
 * itself before searching subconstructs. Each update, HandleRepairBugs probes with a mock repair
 * entity and, if something is repairable, polls up to five repair bots in turn. RepairBlock
 * performs the chosen repair, syncs it from the server and records external repairs for the
 * time-window query.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Avatar.Repair;
using SeltaVel.Localisation;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Repairs
{
	[ConstructModule(typeof(IRepairs), typeof(IRepairsRestricted))]
	public class MainConstructRepairs : MainConstructModule, IRepairs
	{
		public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile = Loc.GetFile("Modules_MainConstructRepairs");

		public MainConstructRepairs(MainConstruct C) : base(C)
		{
		}

		public override ulong UniqueSetId => 5279282UL;

		/// <summary>
		/// Can this vehicle repair others.
		/// </summary>
		public bool AmIAllowedToRepairOthers
		{
			get => Data.AmIAllowedToRepairOthers;

			set => Data.AmIAllowedToRepairOthers.Us = value;
		}

		/// <summary>
		/// Can this vehicle be repaired by others.
		/// Yes: its force is in repair mode and within the faction's volume allowance.
		/// No: otherwise.
		/// </summary>
		public bool AmIAllowingOthersToRepairMe
		{
			get
			{
				// An infinite allowance means there is no volume cap, so only the repair mode
				// matters. Otherwise the force's alive volume must also stay under the cap.
				float cap = Extensions.FactionInst(_construct.GetTeam()).VolumeAllowance;
				if (cap < float.PositiveInfinity)
				{
					return this._construct.GetForce().ZENLELIX.RepairMode == RepairMode.Repairing && this._construct.GetForce().ZENLELIX.AliveVolume < cap;
				}
				else
				{
					return this._construct.GetForce().ZENLELIX.RepairMode == RepairMode.Repairing;
				}
			}

			set
			{
				// Setting true starts out-of-play repairs for the whole force, and false stops
				// them. The getter then reflects the force's repair mode rather than a stored
				// value.
				if (value)
				{
					FleetForceChangeSync.Instance.InvokeOutOfPlayRepairs(this._construct.GetForce());
					return;
				}
				FleetForceChangeSync.Instance.StopOutOfPlayRepairs(this._construct.GetForce());
			}
		}

		/// <summary>
		/// True unless a finite faction volume allowance is set and the force's alive volume has
		/// reached it.
		/// </summary>
		public bool AmIAllowedToRepairMyself
		{
			get
			{
				float cap = Extensions.FactionInst(_construct.GetTeam()).VolumeAllowance;
				if (cap < float.PositiveInfinity)
				{
					return this._construct.GetForce().ZENLELIX.AliveVolume < cap;
				}
				return true;
			}
		}

		public RepairsData Data { get; set; } = new RepairsData(0u);
		/// <summary>
		/// Starts at -10 so the time-window check reads false at start-up. For example, at
		/// Time.time 0 with a 5 second window, 0 - 5 &lt; -10 fails.
		/// </summary>
		public float                    _lastExternalRepairTime    = -10f;
		private int                     _lastRepairBugChecked = 0;

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			_construct.Scheduler.RegisterForUpdate(HandleRepairBugs);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			switch (phase)
			{
			case CleanUpPhase.Early:
				_construct.Scheduler.UnregisterForUpdate(HandleRepairBugs);
				break;
			case CleanUpPhase.Late:
				Data.CleanUp();
				break;
			}
		}

		public void WhichBlockCanIRepair(RepairStub stub)
		{
			WhichBlockCanIRepair(_construct, stub);
		}

		public static void WhichBlockCanIRepair(AllConstruct theConstruct, RepairStub stub)
		{
			if (theConstruct == null || theConstruct.Destroyed || stub == null)
			{
				return;
			}
			if (Net.IsClient || theConstruct.State == enumConstructableState.scrapping)
			{
				return;
			}
			if (!stub.CanWeAffordToRepairAnything())
			{
				return;
			}
			// Stops only when a board section exists and refuses building for this team. A missing
			// main or board section makes the comparison false, and the search goes on.
			var b = theConstruct.Main?.GetBoardSection()?.CanBuildBlocks(theConstruct.GetTeam()) == false;
			if (b)
			{
				return;
			}
			// The construct's own dead blocks are tried first; subconstructs are searched only if
			// nothing was claimed.
			MainConstructRepairs.CheckAConstructableForRepairs(theConstruct, stub);
			if (!stub.IsThereABlockToRepair())
			{
				foreach (SubConstruct subConstruct in theConstruct.AllBasics.SubConstructList)
				{
					if (subConstruct != null && subConstruct.ActiveBlock != null && subConstruct.ActiveBlock.item != null && subConstruct.ActiveBlock.item.AttachDirections != null)
					{
						ItemDefinition item = subConstruct.ActiveBlock.item;
						item.AttachDirections.Down = true;
						if (subConstruct.ActiveBlock?.IsAlive == true ||
						    subConstruct.ActiveBlock?.Repairable == true)
						{
							// A dead, repairable active block of the subconstruct is offered
							// before its other blocks and deeper subconstructs, which the
							// recursive call then covers.
							MainConstructRepairs.SpecialSubConstructInitialCheck(subConstruct, stub);
							if (stub.IsThereABlockToRepair())
							{
								break;
							}
							MainConstructRepairs.WhichBlockCanIRepair(subConstruct, stub);
							if (stub.IsThereABlockToRepair())
							{
								break;
							}
						}
					}
				}
			}
		}

		public void AnExternalRepairWasJustReportedViaMultiplayerSync()
		{
			this._lastExternalRepairTime = Time.time;
		}

		private static void CheckAConstructableForRepairs(AllConstruct construct, RepairStub stub)
		{
			// Claims at most one block. It takes the first dead block that is repairable, not
			// already scheduled (or scheduled by an entity that allows the faster option),
			// affordable, and touching an alive neighbour, unless the whole construct has no alive
			// blocks.
			int deadCount = construct.AllBasicsRestricted.Dead.Count;
			if (deadCount == 0)
			{
				return;
			}
			bool noAliveBlocksWholeShip = construct.AllBasics.GetNumberAliveBlocks() == 0;
			bool isFasterOption = stub.RE.IsFasterOption();
			for (int i = 0; i < deadCount; i++)
			{
				Block block = construct.AllBasicsRestricted.Dead[i];
				if (!block)
				{
					AdvLogger.LogWarning("B found in Damage lst that shouldn't be there");
					// Destroyed entries are removed in place, so the count and index step back to
					// revisit the slot that the next block shifted into.
					construct.AllBasicsRestricted.Dead.Blocks.RemoveAt(i);
					deadCount--;
					i--;
					continue;
				}
				IRepairEntity existingRepairEntity = block.GetScheduledForRepair();
				if (block.Repairable && (existingRepairEntity == null || (isFasterOption && existingRepairEntity.AllowFasterOption())))
				{
					bool weCanAffordItAndCanReachIt = stub.CanWeAffordToRepairThisItem(block.item) && (noAliveBlocksWholeShip || construct.AllBasics.ElementStorage.AnyNeighbourAlive(block));
					if (weCanAffordItAndCanReachIt)
					{
						// Marking the block as scheduled keeps repairers without the faster option
						// from claiming it.
						block.SetScheduledForRepair(stub.GetRepairEntity());
						stub.YouCanRepairThisBlock(block);
						break;
					}
				}
			}
		}

		public bool HasReceivedExternalRepairsInTimeWindow(float window)
		{
			return Time.time - window < this._lastExternalRepairTime;
		}

		private static void SpecialSubConstructInitialCheck(SubConstruct subConstruct, RepairStub repairStub)
		{
			if (subConstruct.ActiveBlock?.IsAlive == false && subConstruct.ActiveBlock.Repairable)
			{
				repairStub.YouCanRepairThisBlock(subConstruct.ActiveBlock);
				return;
			}
		}

		/// <summary>
		/// Runs only when the construct owns repair bots and is damaged. For the player's own team
		/// with zero material capacity, it posts a notice instead.
		/// </summary>
		private void HandleRepairBugs(ITimeStep dt)
		{
			int count = this._construct.iBlockTypeStorage.RepairSelfStore.Count;
			if (count > 0)
			{
				int botsToCheck = Mathf.Min(count, 5);
				if (this._construct.AllBasics.IsDamaged())
				{
					IResourceStore resourceStore = this._construct.GetForce().ResourceStore;
					if (this._construct.GetTeam() == GAME_STATE.MyTeam && resourceStore.iMaterial.Maximum == 0f)
					{
						InfoStore.Add(MainConstructRepairs._locFile.Format("Info_HasNoMaterialStorageCapacity", "{0} has no material storage capacity so it cannot release repair bots (or use repair tentacles)", this._construct.GetName()));
						return;
					}
					RepairStub repairStub = new RepairStub(resourceStore);
					// The mock entity lets the search run as a probe. The claim it makes is
					// released straight after, so the block stays free for a real bot.
					repairStub.SetRepairEntity(new MockRepairEntity());
					WhichBlockCanIRepair(repairStub);
					if (repairStub.IsThereABlockToRepair())
					{
						repairStub.blockToRepair.SetScheduledForRepair(null);
						for (int i = 0; i < botsToCheck; i++)
						{
							// Advances before reading and wraps at count. For example, with three
							// bots and the last checked at index 2, the next one polled is index
							// 0. Polling stops at the first bot that is ready to spawn.
							_lastRepairBugChecked++;
							if (_lastRepairBugChecked >= count)
							{
								this._lastRepairBugChecked = 0;
							}
							RepairSelf repairSelf = this._construct.iBlockTypeStorage.RepairSelfStore.Blocks[this._lastRepairBugChecked];
							if (repairSelf.ReadyForYouToSpawn())
							{
								break;
							}
						}
					}
				}
			}
		}

		public void RepairBlock(RepairStub repairStub)
		{
			Block block = repairStub.blockToRepair;
			// Unscheduled first, so the block is released even when scrapping or an already-alive
			// block ends the method early.
			block.UnscheduleForRepair();
			if (_construct.State == enumConstructableState.scrapping)
			{
				return;
			}
			if (block && !block.IsAlive)
			{
			    AllConstruct construct = block.GetConstructableOrSubConstructable() as AllConstruct;
				repairStub.TryToRepairBlock();
				if (repairStub.blockHasBeenRepaired)
				{
					if (repairStub.ExternalSource)
					{
						this._lastExternalRepairTime = Time.time;
					}
					if (Net.IsServer)
					{
						// Only the server sends the repair to clients. The repair actions run on
						// the block's own construct or subconstruct.
						construct.MP.RPCRequest_RepairBlock(block, repairStub.ExternalSource);
					}
					construct.BlockRepairedSoPerformAllActions(block);
				}
			}
		}
	}
}
