/*
 * Keeps one faction's side of a battle: its fleets, its non-drone forces in spawn order, and its
 * drones in a separate unordered list. AddFleet sends each force of a fleet to the ordered list or
 * the drone list, and each add or remove also sets the force's IncludedInBattle and Withdrawn
 * flags. An allocator writes Allowance, and the point totals and NextUnplayedForce read the
 * ordered list to decide what may enter play next. Sanitise prunes entries that are deleted or
 * belong to another faction, and its result tells the caller whether the side has become empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Game.Progression.AiInterface;
using SeltaVel.Ftd.Planets.Instances.Factions;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class BattleForce
    {
        /// <summary>
        /// Faction id that every kept fleet and force must match; Sanitise drops any entry whose
        /// FactionId differs.
        /// </summary>
        public ObjectId Team = ObjectId.NoLinkage;

        public List<IBattleFleet> Fleets = new List<IBattleFleet>();

        /// <summary>
        /// Non-drone forces, kept sorted by BattleSpawnOrder through AddForce; positions in this
        /// list are the indices that IsInSameSpawnGroup and the manager's ChangeSpawnOrder work on.
        /// </summary>
        public List<IBattleForce> OrderedForces = new List<IBattleForce>();
        public List<IBattleForce> UnorderedDrones = new List<IBattleForce>();

        public ListRemoverForceIsBlueprint ForceRemover = new ListRemoverForceIsBlueprint();
        public ListRemoverFleetIsBlueprint FleetRemover = new ListRemoverFleetIsBlueprint();

        /// <summary>
        /// Force-point budget for forces in play, written by the allocator each update; ToSpend and
        /// PlayerBase.Play compare against it.
        /// </summary>
        public float Allowance;

        public float TotalForcePointsAtStart;

        /// <summary>
        /// With any fleet present, the first fleet's flag decides; with none, the side counts as a
        /// player team when its faction controller is None.
        /// </summary>
        public bool IsAPlayerTeam => Fleets.Count > 0 ? Fleets[0].IsAPlayerTeam : Team.FactionInst().eController == FactionController.None;

        public BattleForce(ObjectId team)
        {
            Team = team;
        }

        public void AddFleet(IBattleFleet F)
        {
            if (Fleets.Contains(F))
            {
                return;
            }

            Fleets.Add(F);

            // Drones go straight to the unordered list; other forces go through AddForce, which
            // can still skip them as duplicates or Blueprints.
            foreach (var f in F.BattleForces)
            {
                if (!f.IsDrone)
                {
                    AddForce(f);
                }
                else
                {
                    AddDrone(f);
                }
            }
        }

        public void RemoveFleet(IBattleFleet F)
        {
            Fleets.Remove(F);

            foreach (var f in F.BattleForces)
            {
                RemoveForce(f);
            }
        }

        /// <summary>
        /// Both battle flags are cleared before the force leaves its list, so the force stops
        /// counting as included even if it was in neither list.
        /// </summary>
        public void RemoveForce(IBattleForce f)
        {
            f.BattleInfo.Withdrawn = false;
            f.BattleInfo.IncludedInBattle = false;

            if (f.IsDrone)
            {
                UnorderedDrones.Remove(f);
            }
            else
            {
                OrderedForces.Remove(f);
            }
        }

        public void AddForce(IBattleForce f)
        {
            if(OrderedForces.Contains(f)) return;


            // Forces in the Blueprint state are never added, so they never get design caching or
            // battle flags here.
            if  (f.State == enumForceState.Blueprint) return;

            f.ReadyCachedDesign();
    
            f.BattleInfo.Withdrawn = false;
            f.BattleInfo.IncludedInBattle = true;


            // Inserts before the first force whose BattleSpawnOrder is equal or greater, so a new
            // force goes ahead of existing ties; orders 1,3,3,5 plus a new 3 become
            // 1,3(new),3,3,5.
            for (var index = 0; index < OrderedForces.Count; index++)
            {
                var q = OrderedForces[index];

                if (f.BattleSpawnOrder <= q.BattleSpawnOrder)
                {
                    OrderedForces.Insert(index, f);
                    return;
                }
            }

            OrderedForces.Add(f);
        }

        public void AddDrone(IBattleForce f)
        {
            f.BattleInfo.Withdrawn = false;
            f.BattleInfo.IncludedInBattle = true;

            UnorderedDrones.Add(f);
        }

        /// <summary>
        /// Can go negative when forces in play exceed Allowance, e.g. an Allowance of 300 with 350
        /// in play gives -50.
        /// </summary>
        public float ToSpend()
        {
            return Allowance - TotalForcePointsInPlay();
        }

        public bool Sanitise()
        {
            Fleets.RemoveAll(F => F.Deleted || F.FactionId != Team);
            OrderedForces.RemoveAll(f => f.Deleted || f.FactionId != Team);
            
            UnorderedDrones.RemoveAll(f => f.Deleted || f.FactionId != Team);


            // A force in the drone list that no longer reports IsDrone is appended to the end of
            // the ordered list, not placed by spawn order, and is then dropped from the drone
            // list.
            foreach (var drone in UnorderedDrones)
            {
                if (!drone.IsDrone)
                {
                    OrderedForces.Add(drone);
                }
            }
            UnorderedDrones.RemoveAll(t => !t.IsDrone);

            // Runs after the drone move, so forces moved over are also handed to the remover
            // objects along with this side.
            FleetRemover.Remove(Fleets, this);
            ForceRemover.Remove(OrderedForces, this);

            // Fleets are not considered; a side with fleets but no forces or drones still counts
            // as empty.
            bool empty = OrderedForces.Count == 0 && UnorderedDrones.Count == 0;
            return empty;
        }

        /// <summary>
        /// Only OrderedForces are summed in this and the following totals, so drones never add
        /// points; deleted forces are skipped.
        /// </summary>
        public float TotalForcePoints()
        {
            var m = 0f;
            for(int i = 0; i < OrderedForces.Count; i++)
            {
                var f = OrderedForces[i];
                if (!f.Deleted)
                    m += f.BattleSizeMetric;
            }
            return m;
        }

        /// <summary>
        /// Counts every non-deleted force that is not withdrawn, including forces already in play.
        /// </summary>
        public float TotalForcePointsRemainingInDeck()
        {
            var m = 0f;
            for (int i = 0; i < OrderedForces.Count; i++)
            {
                var f = OrderedForces[i];
                if (f.Deleted) continue;
                if (f.BattleInfo.Withdrawn) continue;
                m += f.BattleSizeMetric;
            }
            return m;
        }

        public float TotalForcePointsInPlay()
        {
            float m = 0;
            for (int i = 0; i < OrderedForces.Count; i++)
            {
                var f = OrderedForces[i];
                if (f.Deleted) continue;
                if (f.State != enumForceState.InPlay) continue;
                m += f.BattleSizeMetric;
            }
            return m;
        }

        public int InPlayCount()
        {
            int m = 0;
            for (int i = 0; i < OrderedForces.Count; i++)
            {
                var f = OrderedForces[i];
                if (f.Deleted) continue;
                if (f.State != enumForceState.InPlay) continue;
                m += 1;
            }
            
            return m;
        }

        public int InPlayAndWaitingCount()
        {
            int m = 0;
            for (int i = 0; i < OrderedForces.Count; i++)
            {
                var f = OrderedForces[i];
                if (f.Deleted) continue;
                // A force is skipped only when it is both out of play and withdrawn; a withdrawn
                // force still in play, or a force waiting out of play, still counts.
                if (f.State != enumForceState.InPlay && f.BattleInfo.Withdrawn) continue;
                m += 1;
            }
            
            return m;
        }

        /// <summary>
        /// Returns the earliest force in spawn order that is out of play and not withdrawn, or null
        /// when none is left.
        /// </summary>
        public IBattleForce NextUnplayedForce()
        {
            for (int i = 0; i < OrderedForces.Count; i++)
            {
                var F = OrderedForces[i];
                if (F.Deleted) continue;
                if (F.BattleInfo.Withdrawn) continue;
                if (F.State != enumForceState.OutOfPlay) continue;
                return F;
            }

            return null;
        }

        /// <summary>
        /// Both arguments are OrderedForces indices. Equal valid indices return true before any
        /// sum; otherwise, with both in range and reference below us, the BattleSizeMetric of every
        /// force from reference through us, deleted ones included, is compared with Allowance. With
        /// Allowance 10 and metrics 4,3,5, the pair (0,1) sums 7 and gives true, and (0,2) sums 12
        /// and gives false.
        /// </summary>
        public bool IsInSameSpawnGroup(int reference, int us)
        {
            if (reference == -1)
            {
                return false;
            }
            if (reference >= OrderedForces.Count)
            {
                return false;
            }
            if(reference == us)
            {
                return true;
            }

            if (reference > us)
            {
                return false;
            }
            if (us == -1)
            {
                return false;
            }
            if (us >= OrderedForces.Count)
            {
                return false;
            }
            List<IBattleForce> range = OrderedForces.GetRange(reference, (us - reference) + 1);
            float sum = range.Sum((t) => t.BattleSizeMetric);


            return sum <= Allowance;

        }

    }
}
