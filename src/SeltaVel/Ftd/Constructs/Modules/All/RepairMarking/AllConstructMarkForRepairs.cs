/*
 * Runs on a worker thread, gated by a game-time ticker, to decide which dead blocks of a construct
 * are flagged Repairable. The job joins the last-phase pool at link-up and leaves it at
 * application quit. When some blocks still live, dead blocks that touch living ones are marked and
 * isolated ones are unmarked, using BlockRepairMarkingLogic. When no block lives, a single
 * starting block is marked so that repair can begin.
 */
using System.Linq;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Units;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.RepairMarking
{
    [ConstructModule(typeof(IRepairMarking), typeof(IRepairMarkingRestricted))]
    public class AllConstructMarkForRepairs : AllConstructModule, IRepairMarking, IRepairMarkingRestricted,
        IRestrictedModuleInterface, IFullModuleInterface, IThreadTask
    {
        /// <summary>
        /// Perform does its work only when this ticker fires; the attribute on Perform gives its
        /// period as once per second.
        /// </summary>
        private ITicker _ticker = new Ticker_GameTime(1f);

        public AllConstructMarkForRepairs(AllConstruct C) : base(C)
        {
        }

        public virtual bool HasToBeFinishedAtTheEndOfThePhase => false;

        public virtual bool HasToBeFinishedAtTheEndOfTheFrame => false;

        public override void LinkUpExternallyAfterBlocksInitialising()
        {
            GameEvents.Pool.LastPhase.AddJob<AllConstructMarkForRepairs>(this);
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.EarlyOnApplicationQuit)
            {
                GameEvents.Pool.LastPhase.RemoveJob(this);
            }
        }

        [ExtraThread("Called in an extra thread- will only run once per second due to it's ticker")]
        public void Perform(ITimeStep dt)
        {
            if (this._ticker.CheckAndReset())
            {
                // Constructs being scrapped, and constructs with no dead blocks, are skipped.
                if (this._construct.iMain.State == enumConstructableState.scrapping)
                {
                    return;
                }
                var deadCount = this._construct.AllBasicsRestricted.Dead.Count;
                if (deadCount == 0)
                {
                    return;
                }
                // With no alive blocks, no neighbour check can succeed, so a seed block is chosen
                // instead.
                if (this._construct.AllBasicsRestricted.GetNumberAliveBlocks() == 0)
                {
                    this.RoutineWhenFullyDead();
                    return;
                }
                this.RoutineWhenPartiallyAlive();
            }
        }

        private void RoutineWhenPartiallyAlive()
        {
            var markedForRepairCount = 0;
            var deadCount = this._construct.AllBasicsRestricted.Dead.Count;
            for (var i = 0; i < deadCount; i++)
            {
                var block = this._construct.AllBasicsRestricted.Dead[i];
                // Invalid entries are removed in place. Stepping i and deadCount back keeps the
                // loop on the entry that slid into this slot.
                if (!block || block.IsAlive || block.IsDeleted)
                {
                    AdvLogger.LogError($"Block found in Damage list that shouldn't be there| name: {block?.Name}, alive: {block?.IsAlive}, deleted: {block?.IsDeleted}.",
                        LogOptions.AsyncLogging);
                    this._construct.AllBasicsRestricted.Dead.Blocks.RemoveAt(i);
                    deadCount--;
                    i--;
                    continue;
                }

                // A dead block becomes repairable only when it can be repaired and touches a
                // living block. Already-repairable blocks, and blocks that cannot be repaired, are
                // rechecked: they still count when touching a living block, and they lose the flag
                // when isolated.
                if (!block.Repairable && block.CanIRepairBlock())
                {
                    if (BlockRepairMarkingLogic.IsRepairableBasedOnPosition(block))
                    {
                        block.Repairable = true; 
                        markedForRepairCount++;
                    }
                }
                else
                {
                    if (BlockRepairMarkingLogic.IsRepairableBasedOnPosition(block))
                    {
                        markedForRepairCount++;
                    }
                    else
                    {
                        block.Repairable = false;
                    }
                }
            }

            
            // Fallback for the main construct: if no dead block was counted, the first remaining
            // dead block is marked so repair can still start. The count check matters because the
            // removals above may have emptied the list.
            if (this._construct.IsMain)
            {
                if (markedForRepairCount == 0)
                {
                    if(this._construct.AllBasicsRestricted.Dead.Count > 0) 
                    {
                        AdvLogger.LogError($"No block found for repair when partially alive!? This should never happen because it means that there are disconnected dead blocks.", LogOptions.AsyncLogging | LogOptions.FileLog);
                        //marking the first dead block just so we can recover the ship
                        this._construct.AllBasicsRestricted.Dead[0].Repairable = true; 
                    }
                }
            }
        }

        private void RoutineWhenFullyDead()
        {
            if (this._construct.IsMain)
            {
                // The main construct marks the first non-alive block in list order.
                var block = this._construct.AllBasicsRestricted.AliveAndDead.Blocks.FirstOrDefault(t => !t.IsAlive);
                if (block != null)
                {
                    block.Repairable = true;
                }
            }
            else
            {
                // A subconstruct marks its ActiveBlock only when IsRepairableBasedOnPosition
                // accepts that block.
                var block = (this._construct as SubConstruct)?.ActiveBlock;
                if (block != null)
                {
                    if (BlockRepairMarkingLogic.IsRepairableBasedOnPosition(block))
                    {
                        block.Repairable = true;
                    }
                }
            }
        }
    }
}
