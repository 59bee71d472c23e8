/*
 * Holds every side of the current battle, one BattleForce per faction id, in both a list and a
 * dictionary that GetTeam keeps in step. Fleets and forces are routed to a side by their
 * FactionId, and the side is created on first use. Sanitise, the point totals and CheckIfFinished
 * walk every side, and CancelBattle clears the battle flags of the forces in every registered
 * fleet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;

namespace SeltaVel.FromTheDepths.Game.Battle
{
    public class BattleForceManager
    {
        public List<BattleForce> Teams = new List<BattleForce>();
        public Dictionary<ObjectId, BattleForce> TeamDictionary { set; get; } = new Dictionary<ObjectId, BattleForce>();

        /// <summary>
        /// With make false a missing team gives null; otherwise it is created and added to both
        /// collections, so callers such as PlayerTeam and RemoveFleet can create an empty side just
        /// by looking one up.
        /// </summary>
        public BattleForce GetTeam(ObjectId team, bool make = true)
        {
            BattleForce battleForce;

            if (!TeamDictionary.TryGetValue(team, out battleForce))
            {
                if (make)
                {
                    battleForce = new BattleForce(team);
                    TeamDictionary.Add(team,battleForce);
                    Teams.Add(battleForce);
                }
            }

            return battleForce;
        }

        public BattleForce PlayerTeam => GetTeam(GAME_STATE.MyTeam);

        public void AddFleet(IBattleFleet F)
        {
            GetTeam(F.FactionId).AddFleet(F);
        }

        public void RemoveFleet(IBattleFleet F)
        {
            GetTeam(F.FactionId).RemoveFleet(F);
        }

        public void AddForce(IBattleForce f)
        {
            if (f == null)
            {
                AdvLogger.LogWarning("Tried to add a null force to the battle. We've probably picked up a subspawn and tried to pass its force to be added to the battle list, or something has been captured.", LogOptions.BattleLog);
                return;
            }


            GetTeam(f.FactionId).AddForce(f);
        }

        public void Sanitise(bool allowTeamRemoval)
        {
            var TC = Teams.Count;

            // Runs backwards so that RemoveAt cannot shift a team not yet visited. Each team's
            // Sanitise runs every time; allowTeamRemoval only decides whether an empty team is
            // then dropped from both collections.
            for (int i = TC-1; i >= 0; i--)
            {
                if (Teams[i].Sanitise() && allowTeamRemoval)
                {
                    TeamDictionary.Remove(Teams[i].Team);
                    Teams.RemoveAt(i);
                    TC--;
                }
            }
        }

        public float TotalForcePoints()
        {
            return Teams.Sum(t => t.TotalForcePoints());
        }

        public float TotalForcePointsRemainingInDeck()
        {
            return Teams.Sum(t => t.TotalForcePointsRemainingInDeck());
        }

        public float TotalForcePointsAtStart()
        {
            return Teams.Sum(t => t.TotalForcePointsAtStart);
        }

        public List<IBattleFleet> AllFleets()
        {
            var FL = new List<IBattleFleet>();
            
            foreach (var team in Teams)
            {
                foreach (var fleet in team.Fleets)
                {
                    FL.Add(fleet);
                }
            }

            return FL;
        }
        /// <summary>
        /// Only ordered forces are collected; drones are not included.
        /// </summary>
        public List<IBattleForce> AllForces()
        {
            var FL = new List<IBattleForce>();

            foreach (var team in Teams)
            {
                foreach (var fleet in team.OrderedForces)
                {
                    FL.Add(fleet);
                }
            }

            return FL;
        }

        /// <summary>
        /// Returns false as soon as two different sides both still have forces in play or waiting
        /// and AttackLogic holds from one to the other; the nested loops visit every pair, so both
        /// directions are tried. With fewer than two such sides it returns true.
        /// </summary>
        public bool CheckIfFinished()
        {
            foreach (var t in Teams)
            {
                if (t.InPlayAndWaitingCount() > 0)
                {
                    foreach (var tt in Teams)
                    {
                        if (tt.InPlayAndWaitingCount() > 0)
                        {
                            if (t != tt)
                            {
                                if (GAME_STATE.AttackLogic(t.Team, tt.Team))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The force is removed before it is inserted, so desiredIndex refers to the shortened
        /// list: moving A to 2 in A,B,C gives B,C,A. An index larger than the shortened count makes
        /// List.Insert throw. The lookup uses make false so that no team is created here.
        /// </summary>
        public void ChangeSpawnOrder(IBattleForce f, int desiredIndex)
        {
            var team = GetTeam(f.FactionId,false);

            if (team != null)
            {
                if (team.OrderedForces.Contains(f))
                {
                    team.OrderedForces.Remove(f);
                    team.OrderedForces.Insert(desiredIndex, f);
                }
                else
                {
                    AdvLogger.LogError("Could not find the force in order to change the priority", LogOptions.BattleLog);
                }
            }
            else
            {
                AdvLogger.LogError("Could not find the team in order to change the priority of the force", LogOptions.BattleLog);
            }
        }

        /// <summary>
        /// Only the flags are cleared and the lists are left as they are; only forces reached
        /// through registered fleets are touched.
        /// </summary>
        public void CancelBattle()
        {
            foreach (var t in Teams)
            {
                foreach (var f in t.Fleets)
                {
                    foreach (IBattleForce bf in f.BattleForces)
                    {
                        bf.BattleInfo.IncludedInBattle = false;
                        bf.BattleInfo.Withdrawn = false;
                    }
                }
            }
        }
    }
}
