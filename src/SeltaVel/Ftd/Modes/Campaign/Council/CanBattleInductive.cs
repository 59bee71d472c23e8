/*
 * Answers alliance questions from a set of neighbouring team pairs that subclasses fill through
 * ClearNeighbours and AddNeighbours. Each pair is stored unordered.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class CanBattleInductive : ICanBattle
    {
        /// <summary>
        /// A team may join if it neighbours any current ally or any enemy; when both lists are
        /// empty it cannot.
        /// </summary>
        public bool CanAddToAlliance(Team team, List<Team> alliance, List<Team> enemies)
        {
            foreach (Team ally in alliance)
            {
                if (this.AreNeighbouring(ally, team))
                    return true;
            }

            foreach (Team enemy in enemies)
            {
                if (this.AreNeighbouring(enemy, team))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Keys put the smaller Id first, so Ids 5 and 2 give the key (2, 5) in either argument
        /// order. AddNeighbours builds its keys the same way, so lookups match.
        /// </summary>
        public bool AreNeighbouring(Team team1, Team team2)
        {
            Vector2i key;

            if (team1.Id < team2.Id)
            {
                key = new Vector2i(team1.Id, team2.Id);
            }
            else
            {
                key = new Vector2i(team2.Id, team1.Id);
            }
            
            return this._neighbouringTeams.Contains(key);
        }

        protected void ClearNeighbours()
        {
            this._neighbouringTeams.Clear();
        }

        protected void AddNeighbours(Team team1, Team team2)
        {
            Vector2i key;

            if (team1.Id < team2.Id)
            {
                key = new Vector2i(team1.Id, team2.Id);
            }
            else
            {
                key = new Vector2i(team2.Id, team1.Id);
            }
            
            this._neighbouringTeams.Add(key);
        }

        /// <summary>
        /// All possible neighbouring teams
        /// </summary>
        private HashSet<Vector2i> _neighbouringTeams = new HashSet<Vector2i>();
    }
}
