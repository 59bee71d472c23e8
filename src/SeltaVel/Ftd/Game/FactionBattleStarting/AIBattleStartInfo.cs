/*
 * Records one fleet's pending attack on a target: how many seconds of waiting it has built up, a
 * timestamp that is refreshed on each sighting, and whether both sides are non-player teams.
 * BattleStartContainer calls IsMatch to decide whether a new sighting updates this record, is
 * ignored, or needs a new record.
 */
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.Game.FactionBattleStarting
{
    public class AIBattleStartInfo
    {
        public float WaitingDuring { get; set; }
        public GameTime ValidityTime { get; } = new GameTime();
        public IBattleFleet Attacker { get; }
        public IBattleFleet ToAttack { get; set; }
        public bool FactionVsFaction { get; }

        public AIBattleStartInfo(IBattleFleet attacker, IBattleFleet toAttack)
        {
            this.WaitingDuring = 0f;
            this.Attacker = attacker;
            this.ToAttack = toAttack;
            this.ValidityTime.Now();
            // Fixed at construction, so a new target needs a new record. A pair with any player
            // team counts as a player battle.
            this.FactionVsFaction = !Attacker.IsAPlayerTeam && !ToAttack.IsAPlayerTeam;
        }

        /// <summary>
        /// Attacker is checked first and matches whatever the target is. Reverse means the same two
        /// fleets are already recorded with their roles swapped.
        /// </summary>
        public MatchType IsMatch(IBattleFleet theAttacker, IBattleFleet theDefender)
        {
            if (this.Attacker == theAttacker)
            {
                return MatchType.Attacker;
            }
            if (this.Attacker == theDefender && theAttacker == this.ToAttack)
            {
                return MatchType.Reverse;
            }
            return MatchType.None;
        }

        public enum MatchType
        {
            None,
            Attacker,
            Reverse
        }
    }
}
