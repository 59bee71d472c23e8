/*
 * Builds diplomacy proposals for a campaign council. GeneratePartialOptions starts from the player
 * and its previous war enemies, derives up to three variations (extra enemies, extra allies,
 * balanced) and drops duplicates. Each partial option fixes the player's side, its enemies and the
 * material traded. GenerateOptionFromPartial then places the remaining teams at random many times
 * and keeps the arrangement that EvaluateQuality scores highest. SetTeams comes first, because
 * every selection loops over the stored team list. All scratch lists are fields reused from call
 * to call, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class CouncilCalculator
    {
        /// <summary>
        /// Exponent on the war-strength balance score in EvaluateQuality. At 0 the balance factor
        /// becomes 1, so balance stops mattering. Larger values push down arrangements with uneven
        /// wars harder.
        /// </summary>
        public float StrengthBalanceImportance { get; set; }
        /// <summary>
        /// Exponent on each team's strength relative to the non-player average in the per-team
        /// balance score.
        /// </summary>
        public float StrengthEqualizePower { get; set; }
        /// <summary>
        /// Scales the random bound on placement attempts in GenerateRandomFromPartial. Example: 3
        /// here with 4 unassigned teams gives a bound of 12.
        /// </summary>
        public int MaxRandomWarAttempts { get; set; }
        
        private ICanBattle WarPossibilityChecker { get; set; }
        private IFeelings FeelingsChecker { get; set; }


        /// <summary>
        /// Copy of the teams passed to SetTeams. Every weighted pick and every evaluation reads
        /// this list.
        /// </summary>
        private List<Team> _teams = new List<Team>();
        /// <summary>
        /// One weight per entry of _teams, rebuilt by TryAddEnemy and TryAddAlly, so a picked index
        /// i refers to _teams[i].
        /// </summary>
        private List<float> _buffer = new List<float>();

        /// <summary>
        /// Scratch storage for GenerateDiplomacyOptions and for the candidate arrangement in
        /// GenerateOptionFromPartial, reused instead of being recreated on each call.
        /// </summary>
        private RefList<PartialDiplomacyOption> _allOptionsBuffer = new RefList<PartialDiplomacyOption>();
        private DiplomacyOption _tempDiplomacyOption = new DiplomacyOption();

        #region components to RandomFromPartial

        /// <summary>
        /// _allUnassignedTeams stays the full set of teams that the partial option did not place.
        /// _unassignedTeams shrinks as the random placement seats teams.
        /// </summary>
        private List<Team> _allUnassignedTeams = new List<Team>();
        private List<Team> _unassignedTeams = new List<Team>();
        private List<Team> _alliance2 = new List<Team>();
        private List<Team> _alliance1 = new List<Team>();

        #endregion

        /// <summary>
        /// Holds the raw variations before GeneratePartialOptions removes duplicates.
        /// </summary>
        private RefList<PartialDiplomacyOption> _optionsBuffer = new RefList<PartialDiplomacyOption>();


        /// <summary>
        /// Copies the entries, so later changes to the caller's list do not change the calculator's
        /// teams.
        /// </summary>
        public void SetTeams(List<Team> teams)
        {
            _teams.Clear();

            foreach (var team in teams)
            {
                _teams.Add(team);
            }
        }

        /// <summary>
        /// Result groups are keyed by each partial option's GroupIndex. The base option gets 0, and
        /// CopyTo carries that value into every variation, so all generated options land in group
        /// 0.
        /// </summary>
        public void GenerateDiplomacyOptions(DiplomacyOptions result, List<Team> previousWars, Team playerTeam)
        {
            GeneratePartialOptions(previousWars, playerTeam, _allOptionsBuffer);

            result.Clear();
            for (int i = 0; i < _allOptionsBuffer.Count; i++)
            {
                ref PartialDiplomacyOption partialOption = ref _allOptionsBuffer[i];
                var group = result.GetGroup(partialOption.GroupIndex);
                // The new entry receives the best arrangement through DiplomacyOption.CopyTo,
                // which clears its target before writing.
                GenerateOptionFromPartial(ref partialOption, group.Options.Add(), playerTeam);
            }
        }


        
        /// <summary>
        /// Builds 1000 random arrangements on the shared _tempDiplomacyOption, scores each one and
        /// copies the best into result. The strict comparison keeps the earliest of equal scores. A
        /// NaN score never compares greater, so it is never kept.
        /// </summary>
        public void GenerateOptionFromPartial(ref PartialDiplomacyOption partialOption, DiplomacyOption result, Team playerTeam)
        {
            // generates random options, keeps the one that has the best evaluation
            const int randomAttempts = 1000;
            
            //start with the lowest possible quality
            float qualityOfCurrentBest = float.NegativeInfinity;
            for (int i = 0; i < randomAttempts; i++)
            {
                _tempDiplomacyOption.Clear();
                GenerateRandomFromPartial(ref partialOption, _tempDiplomacyOption, playerTeam);
                float quality = _tempDiplomacyOption.EvaluateQuality(_teams, FeelingsChecker, StrengthBalanceImportance, StrengthEqualizePower);

                if (quality > qualityOfCurrentBest)
                {
                    qualityOfCurrentBest = quality;
                    
                    // Copied rather than referenced, because _tempDiplomacyOption is overwritten
                    // on the next attempt.
                    _tempDiplomacyOption.CopyTo(result);
                }
            }
        }


        /// <summary>
        /// Starts from the partial option's fixed war, if it has one. Then, for a random number of
        /// attempts, it picks a not-yet-placed joiner and an opponent from the teams outside the
        /// partial option. The joiner goes to the side opposing the opponent's alliance, or a new
        /// two-team war is created if the opponent has none.
        /// </summary>
        public void GenerateRandomFromPartial(ref PartialDiplomacyOption partialOption, DiplomacyOption result, Team playerTeam)
        {
            _allUnassignedTeams.Clear();
            _unassignedTeams.Clear();
            _alliance2.Clear();
            _alliance1.Clear();

            // Initialize does not clear, and AddToAlliance adds to a dictionary that throws on
            // duplicate keys, so the previous arrangement must be removed first.
            result.Clear();
            result.Initialize(ref partialOption, playerTeam);

            // When the partial option has no enemies, Initialize places nobody, so the player
            // stays in these lists. The IsPlayerTeam check below keeps the player out of any war.
            foreach (Team team in _teams)
            {
                if (!result.HasAlliance(team))
                {
                    _allUnassignedTeams.Add(team);
                    _unassignedTeams.Add(team);
                }
            }

            // The loop also stops early once every team has been placed.
            int attempts = Aux.Rnd.Next(MaxRandomWarAttempts * _allUnassignedTeams.Count);
            for (int i = 0; i < attempts && _unassignedTeams.Count > 0; i++)
            {
                var joiner = Aux.GetRandomFromList(_unassignedTeams);
                // opponent may already be placed, which lets joiner join the enemies of an existing
                // alliance.
                var opponent = Aux.GetRandomFromList(_allUnassignedTeams);
                
                //we want joiner != opponent, and neither of them may be the player
                if (joiner == opponent || joiner.IsPlayerTeam || opponent.IsPlayerTeam)
                {
                    continue;
                }
                
                // _alliance2 is opponent's side including opponent, and _alliance1 is opponent's enemies;
                // joiner is checked as joining _alliance1.
                result.GetAllies(opponent, _alliance2);
                result.GetEnemies(opponent, _alliance1);
                _alliance2.Add(opponent);

                // The checker receives the side the joiner would join first and the side it would
                // fight second, the same order TryAddEnemy and TryAddAlly use.
                if (WarPossibilityChecker.CanAddToAlliance(joiner, _alliance1, _alliance2))
                {
                    // A placed opponent always has a non-null Enemies alliance, because alliances
                    // are only created in linked pairs by CreateWar.
                    if (result.TryGetAlliance(opponent, out var alliance))
                    {
                        result.AddToAlliance(joiner, alliance.Enemies);
                    }
                    else
                    {
                        result.CreateWar(joiner, opponent);
                        // A new war places opponent as well, so it can no longer be picked as joiner.
                        _unassignedTeams.Remove(opponent);
                    }
                    // Each team is placed at most once. A second AddToAlliance for the same team
                    // would throw.
                    _unassignedTeams.Remove(joiner);
                }
            }
        }


        /// <summary>
        /// Seeds a base option with the player as the only ally and every previous war enemy as an
        /// enemy, so Balance starts at the player's material minus the enemies' material. Example:
        /// player 0.3 against previous enemies 0.2 and 0.25 gives Balance −0.15. Clear is needed
        /// first because a new struct has null lists.
        /// </summary>
        public void GeneratePartialOptions(List<Team> previousWars, Team playerTeam, RefList<PartialDiplomacyOption> optionsList)
        {
            PartialDiplomacyOption partialOption = new PartialDiplomacyOption();
            partialOption.Clear();
            partialOption.AddAlly(playerTeam);
            foreach (Team previousEnemy in previousWars)
            {
                partialOption.AddEnemy(previousEnemy);
            }
            partialOption.GroupIndex = 0;

            // Variations that end with the same allies and enemies, in any order, are kept once.
            // Material is not compared, so the earliest such variation (extra enemies, then extra
            // allies, then balanced) supplies it.
            _optionsBuffer.Clear();
            GenerateVariations(ref partialOption, _optionsBuffer);

            optionsList.Clear();
            for (int i = 0; i < _optionsBuffer.Count; i++)
            {
                ref PartialDiplomacyOption someOption = ref _optionsBuffer[i];

                if (!optionsList.Contains(ref someOption, PartialDiplomacyOption.SameEnemiesAndAllies))
                {
                    someOption.CopyTo(ref optionsList.Add());
                }
            }
            
            _optionsBuffer.Clear();
        }


        
        
        /// <summary>
        /// Each variation is built in a slot appended to optionsList, and the slot is removed again
        /// when its Try method fails. Only successful variations remain, in the order extra
        /// enemies, extra allies, balanced.
        /// </summary>
        public void GenerateVariations(ref PartialDiplomacyOption baseOption, RefList<PartialDiplomacyOption> optionsList)
        {
            ref PartialDiplomacyOption extraEnemies = ref optionsList.Add();
            baseOption.CopyTo(ref extraEnemies);
            if (!TryGenerateExtraEnemiesVariation(ref extraEnemies))
            {
                optionsList.RemoveLast();
            }
            
            ref PartialDiplomacyOption extraAllies = ref optionsList.Add();
            baseOption.CopyTo(ref extraAllies);
            if (!TryGenerateExtraAlliesVariation(ref extraAllies))
            {
                optionsList.RemoveLast();
            }

            ref PartialDiplomacyOption balanced = ref optionsList.Add();
            baseOption.CopyTo(ref balanced);
            if (!TryGenerateBalancedVariation(ref balanced))
            {
                optionsList.RemoveLast();
            }
        }


        /// <summary>
        /// Adds random enemies of any size until the player's side is behind (Balance &lt; 0) or no
        /// enemy qualifies. It succeeds only if at least one enemy was added and the side ended up
        /// behind. The rest is then finished with canRequestMaterial false. If the base is already
        /// behind, the first added enemy ends the loop.
        /// </summary>
        public bool TryGenerateExtraEnemiesVariation(ref PartialDiplomacyOption option)
        {
            int startNumber = option.Enemies.Count;
            while (TryAddEnemy(ref option, float.PositiveInfinity))
            {
                if (option.Balance < 0)
                {
                    break;
                }
            }

            if (startNumber == option.Enemies.Count)
            {
                return false;
            }
            else if (option.Balance < 0)
            {
                FinishDiplomacyPartialOption(ref option, false);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Ensures there is at least one enemy, then adds random allies until the player's side is
        /// ahead (Balance &gt; 0). It succeeds only if an ally was added and the side ended up
        /// ahead. It fails if the extra enemy could be added but no ally could.
        /// </summary>
        public bool TryGenerateExtraAlliesVariation(ref PartialDiplomacyOption option)
        {
            if (option.Enemies.Count == 0)
            {
                if (!TryAddEnemy(ref option, float.PositiveInfinity))
                {
                    return false;
                }
            }
            
            int startNumber = option.Allies.Count;
            while (TryAddAlly(ref option, float.PositiveInfinity))
            {
                if (option.Balance > 0)
                {
                    break;
                }
            }

            if (startNumber == option.Allies.Count)
            {
                return false;
            }
            else if (option.Balance > 0)
            {
                FinishDiplomacyPartialOption(ref option, true);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Always succeeds and balances the base option as it stands.
        /// </summary>
        public bool TryGenerateBalancedVariation(ref PartialDiplomacyOption option)
        {
            FinishDiplomacyPartialOption(ref option, true);
            return true;
        }


        /// <summary>
        /// First adds enemies whose FractionOfMaterial is at most the current Balance, then allies
        /// at most the deficit, so each addition moves Balance toward zero without crossing it.
        /// Example: Balance 0.3 with teams of 0.2 and 0.15: the 0.2 team becomes an enemy, leaving
        /// 0.1, and the 0.15 team no longer qualifies. With canRequestMaterial, whatever remains is
        /// settled with material. Otherwise more enemies of any size are added while the side is
        /// ahead, allies again fill any deficit, and material covers only a remaining deficit; a
        /// surplus is left as is.
        /// </summary>
        public void FinishDiplomacyPartialOption(ref PartialDiplomacyOption option, bool canRequestMaterial)
        {
            while (TryAddEnemy(ref option, option.Balance))
            {
            }

            while (TryAddAlly(ref option, -option.Balance))
            {
            }
            
            if (canRequestMaterial)
            {
                BalanceWithMaterial(ref option);
            }
            else
            {
                while (option.Balance > 0 && TryAddEnemy(ref option, float.PositiveInfinity))
                {
                }
                while (TryAddAlly(ref option, -option.Balance))
                {
                }

                if (option.Balance < 0)
                {
                    //just take the material
                    BalanceWithMaterial(ref option);
                }
            }
        }


        /// <summary>
        /// Picks one enemy at random, weighted by the team's feelings about fighting the allies
        /// alongside the current enemies. Only teams that are outside the option, at most
        /// maxMaterialFraction in size and allowed by the war checker get a nonzero weight. A
        /// negative pick means nothing was chosen and returns false. Otherwise the team is added
        /// and Balance drops by its material.
        /// </summary>
        public bool TryAddEnemy(ref PartialDiplomacyOption option, float maxMaterialFraction)
        {
            _buffer.Clear();
            for (int i = 0; i < _teams.Count; i++)
            {
                Team team = _teams[i];
                if (team.FractionOfMaterial <= maxMaterialFraction && !option.ContainsEnemy(team) && !option.ContainsAlly(team))
                {
                    bool possible = WarPossibilityChecker.CanAddToAlliance(team, option.Enemies, option.Allies);
                    // A team that passes the filter but is impossible adds a weight of 0, which
                    // keeps the later slots in line with _teams.
                    if (possible)
                    {
                        _buffer.Add(FeelingsChecker.GetFeelings(team, option.Enemies, option.Allies));
                    }
                    else
                    {
                        _buffer.Add(0);
                    }
                }
                else
                {
                    _buffer.Add(0);
                }
            }

            int rndIndex = Aux.RandomFromWeights(_buffer);
            if (rndIndex >= 0)
            {
                option.AddEnemy(_teams[rndIndex]);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Mirror of TryAddEnemy. The sides are swapped in both the war check and the feelings
        /// query, and the chosen team raises Balance.
        /// </summary>
        public bool TryAddAlly(ref PartialDiplomacyOption option, float maxMaterialFraction)
        {
            _buffer.Clear();
            for (int i = 0; i < _teams.Count; i++)
            {
                Team team = _teams[i];
                if (team.FractionOfMaterial <= maxMaterialFraction && !option.ContainsEnemy(team) && !option.ContainsAlly(team))
                {
                    bool possible = WarPossibilityChecker.CanAddToAlliance(team, option.Allies, option.Enemies);
                    if (possible)
                    {
                        _buffer.Add(FeelingsChecker.GetFeelings(team, option.Allies, option.Enemies));
                    }
                    else
                    {
                        _buffer.Add(0);
                    }
                }
                else
                {
                    _buffer.Add(0);
                }
            }

            int rndIndex = Aux.RandomFromWeights(_buffer);
            if (rndIndex >= 0)
            {
                option.AddAlly(_teams[rndIndex]);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Brings Balance to zero with material: a surplus is paid away as MaterialPayed, and a
        /// deficit is received as MaterialReceived. Example: Balance −0.2 adds 0.2 to
        /// MaterialReceived and leaves Balance at 0. Balance 0 changes nothing.
        /// </summary>
        public void BalanceWithMaterial(ref PartialDiplomacyOption option)
        {
            if (option.Balance > 0)
            {
                option.AddMaterialTaken(option.Balance);
            }
            else
            { 
                option.AddMaterialGiven(-option.Balance);
            }
        }
    }
}
