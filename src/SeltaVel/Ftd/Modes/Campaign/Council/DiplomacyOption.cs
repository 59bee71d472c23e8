/*
 * Models one concrete diplomatic arrangement. It holds teams grouped into alliances that are
 * created in hostile pairs, a lookup from each placed team to its alliance, and the material the
 * player pays or receives. Wars are built only through CreateWar and AddToAlliance, which keep the
 * pair links and the lookup in step. The evaluation methods score an arrangement as summed
 * pairwise feelings times a power of the product of per-team strength balances. Alliances and
 * options sit in pooled lists whose OnRemove handler is set to clear each item.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Collections;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    /// <summary>
    /// Strength is a running sum of FractionOfMaterial that only AddTeam updates, so teams must be
    /// added through AddTeam for it to stay correct.
    /// </summary>
    public class Alliance
    {
        public List<Team> Teams { get; } = new List<Team>();
        public Alliance Enemies = null;
        public float Strength { get; private set; } = 0;
        
        
        public void Clear()
        {
            Teams.Clear();
            Enemies = null;
            Strength = 0;
        }

        /// <summary>
        /// Static form, so it can serve as the OnRemove delegate of the pooled alliance list.
        /// </summary>
        public static void Clear(Alliance alliance)
        {
            alliance.Clear();
        }

        public void AddTeam(Team team)
        {
            Teams.Add(team);
            Strength += team.FractionOfMaterial;
        }
    }


    public class DiplomacyOptionsGroup
    {
        public ListWithPooledItems<DiplomacyOption> Options = new ListWithPooledItems<DiplomacyOption>
        {
            OnRemove = x => x.Clear()
        };

        public void Clear()
        {
            Options.Clear();
        }
    }

    public class DiplomacyOption
    {
        public ListWithPooledItems<Alliance> Alliances { get; } =
            new ListWithPooledItems<Alliance>
            {
                OnRemove = Alliance.Clear
            };

        /// <summary>
        /// Maps every placed team to its alliance. Dictionary.Add throws on a duplicate key, so a
        /// team belongs to at most one alliance.
        /// </summary>
        private Dictionary<Team, Alliance> _alliancesDict = new Dictionary<Team, Alliance>();
        
        /// <summary>
        /// Set from the partial option by Initialize and copied by CopyTo; nothing else writes
        /// them.
        /// </summary>
        public float MaterialPayedByPlayer { get; private set; }
        public float MaterialReceivedByPlayer { get; private set; }

        
        /// <summary>
        /// Clears the caller's list, fills it with the team's enemy alliance and returns the same
        /// list. An unplaced team yields an empty list.
        /// </summary>
        public List<Team> GetEnemies(Team team, List<Team> result)
        {
            result.Clear();

            if (_alliancesDict.TryGetValue(team, out var alliance))
            {
                foreach (var teamInAlliance in alliance.Enemies.Teams)
                {
                    result.Add(teamInAlliance);
                }
            }

            return result;
        }
        
        
        /// <summary>
        /// Like GetEnemies, but lists the team's own alliance without the team itself.
        /// </summary>
        public List<Team> GetAllies(Team team, List<Team> result)
        {
            result.Clear();

            if (_alliancesDict.TryGetValue(team, out var alliance))
            {
                foreach (var teamInAlliance in alliance.Teams)
                {
                    if (teamInAlliance != team)
                    {
                        result.Add(teamInAlliance);
                    }
                }
            }
            
            return result;
        }


        public bool HasAlliance(Team team)
        {
            return _alliancesDict.ContainsKey(team);
        }
        
        public bool TryGetAlliance(Team team, out Alliance alliance)
        {
            return _alliancesDict.TryGetValue(team, out alliance);
        }


        /// <summary>
        /// Both teams must be placed. An unplaced team is neither allied nor at war with anyone,
        /// and EvaluateFeelings then counts the pair as neutral.
        /// </summary>
        public bool AreAllied(Team team1, Team team2)
        {
            if (_alliancesDict.TryGetValue(team1, out var alliance1) && _alliancesDict.TryGetValue(team2, out var alliance2))
            {
                return alliance1 == alliance2;
            }

            return false;
        }

        /// <summary>
        /// Because alliances are linked in pairs, two teams are at war exactly when one team's
        /// Enemies link is the other team's alliance.
        /// </summary>
        public bool AreAtWar(Team team1, Team team2)
        {
            if (_alliancesDict.TryGetValue(team1, out var alliance1) && _alliancesDict.TryGetValue(team2, out var alliance2))
            {
                return alliance1.Enemies == alliance2;
            }

            return false;
        }
        
        /// <summary>
        /// Clears the pooled alliances and the lookup together, so no team keeps pointing at a
        /// cleared alliance.
        /// </summary>
        public void Clear()
        {
            Alliances.Clear();
            _alliancesDict.Clear();
        }
        
        /// <summary>
        /// Puts the partial option's allies and enemies into one war when there are enemies. With
        /// no enemies nobody is placed, not even the allies. It does not clear first, so callers
        /// clear beforehand.
        /// </summary>
        public void Initialize(ref PartialDiplomacyOption source, Team playerTeam)
        {
            if (source.Enemies.Count > 0)
            {
                CreateWar(source.Allies, source.Enemies);
            }
            
            MaterialPayedByPlayer = source.MaterialPayed;
            MaterialReceivedByPlayer = source.MaterialReceived;
        }


        /// <summary>
        /// Takes two alliances from the pool and links each as the other's Enemies. Every public
        /// CreateWar goes through here, which keeps Enemies set for every placed team.
        /// </summary>
        private void CreateWar(out Alliance alliance1, out Alliance alliance2)
        {
            alliance1 = Alliances.Add();
            alliance2 = Alliances.Add();
            alliance1.Enemies = alliance2;
            alliance2.Enemies = alliance1;
        }

        public void CreateWar(Team team1, Team team2)
        {
            CreateWar(out var alliance1, out var alliance2);
            AddToAlliance(team1, alliance1);
            AddToAlliance(team2, alliance2);
        }
        
        /// <summary>
        /// Throws if either side is empty, so every alliance created here has a first team, which
        /// CopyTo and DiplomacyStatus read.
        /// </summary>
        public void CreateWar(List<Team> teams1, List<Team> teams2)
        {
            if (teams1.Count == 0 || teams2.Count == 0)
            {
                throw new InvalidOperationException("can't make a war with no teams");
            }
            
            CreateWar(out var alliance1, out var alliance2);
            foreach (Team team in teams1)
            {
                AddToAlliance(team, alliance1);
            }
            foreach (Team team in teams2)
            {
                AddToAlliance(team, alliance2);
            }
        }
        
        /// <summary>
        /// Throws if the team is already placed, through Dictionary.Add.
        /// </summary>
        public void AddToAlliance(Team team, Alliance alliance)
        {
            alliance.AddTeam(team);
            _alliancesDict.Add(team, alliance);
        }
        
        
        /// <summary>
        /// The average strength covers non-player teams only, but both factors are then computed
        /// over all teams. Example: non-player fractions 0.2, 0.3 and 0.1 give an average of 0.2.
        /// </summary>
        public float EvaluateQuality(List<Team> allTeams, IFeelings feelings, float strengthBalanceImportance, float strengthEqualizePower)
        {
            int teamCount = 0;
            float averageStrength = 0;
            foreach (var team in allTeams)
            {
                if (!team.IsPlayerTeam)
                {
                    teamCount++;
                    averageStrength += team.FractionOfMaterial;
                }
            }

            return EvaluateFeelings(allTeams, feelings) *
                   Mathf.Pow(EvaluateWarStrengthBalance(allTeams, averageStrength / teamCount, strengthEqualizePower), strengthBalanceImportance);
        }


        /// <summary>
        /// Each per-team factor is capped at 1, so any team on a weaker side lowers the product.
        /// </summary>
        public float EvaluateWarStrengthBalance(List<Team> allTeams, float averageStrength, float strengthEqualizePower)
        {
            //the strengths of all wars are multiplied
            //sum of fractionOfMaterials *should* be 1

            float quality = 1;
            foreach (Team team in allTeams)
            {
                quality *= EvaluateWarStrengthBalance(team, averageStrength, strengthEqualizePower);
            }

            return quality;
        }
        
        /// <summary>
        /// Score = (team strength ÷ average)^equalizePower × (own alliance strength ÷ enemy
        /// alliance strength), capped at 1. Example: power 1, team 0.1, average 0.2, alliance 0.3
        /// against 0.4 gives 0.5 × 0.75 = 0.375. An unplaced team has enemy strength 0, so the
        /// ratio becomes infinite and the cap gives 1. A NaN result, as from 0 ÷ 0, also counts as
        /// 1.
        /// </summary>
        private float EvaluateWarStrengthBalance(Team team, float averageStrength, float equalizePower)
        {
            //players without a war are just assigned their own strength

            float allyStrength, enemyStrength;
            if (TryGetAlliance(team, out var alliance))
            {
                allyStrength = alliance.Strength;
                enemyStrength = alliance.Enemies.Strength;
            }
            else
            {
                allyStrength = team.FractionOfMaterial;
                enemyStrength = 0;
            }

            float result = Mathf.Min(1, Mathf.Pow(team.FractionOfMaterial / averageStrength, equalizePower) * (allyStrength / enemyStrength));
            return float.IsNaN(result) ? 1 : result;
        }


        /// <summary>
        /// Sums over every ordered pair of distinct teams, so each relationship is counted from
        /// both sides, n × (n − 1) terms for n teams. War pairs add GetFeelingsAboutWar, allied
        /// pairs add GetFeelingsAboutAlliance and all other pairs add GetFeelingsAboutNeutrality.
        /// </summary>
        public float EvaluateFeelings(List<Team> allTeams, IFeelings feelings)
        {
            float feelingsEval = 0;
            foreach (Team team1 in allTeams)
            {
                foreach (Team team2 in allTeams)
                {
                    if (team1 == team2)
                    {
                        continue;
                    }

                    if (AreAtWar(team1, team2))
                    {
                        feelingsEval += feelings.GetFeelingsAboutWar(team1, team2);
                    }
                    else if (AreAllied(team1, team2))
                    {
                        feelingsEval += feelings.GetFeelingsAboutAlliance(team1, team2);
                    }
                    else
                    {
                        feelingsEval += feelings.GetFeelingsAboutNeutrality(team1, team2);
                    }
                }
            }

            return feelingsEval;
        }


        /// <summary>
        /// Rebuilds each war once. The second alliance of a pair is skipped, because its first team
        /// was already placed when the first alliance was copied. The rebuilt alliances are other's
        /// own pooled entries, not this option's.
        /// </summary>
        public void CopyTo(DiplomacyOption other)
        {
            other.Clear();
            foreach (Alliance alliance in Alliances)
            {
                if (!other.HasAlliance(alliance.Teams[0]))
                {
                    other.CreateWar(alliance.Teams, alliance.Enemies.Teams);
                }
            }

            other.MaterialReceivedByPlayer = MaterialReceivedByPlayer;
            other.MaterialPayedByPlayer = MaterialPayedByPlayer;
        }
    }
}
