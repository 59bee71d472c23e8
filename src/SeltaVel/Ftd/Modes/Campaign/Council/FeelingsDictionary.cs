/*
 * Keeps relations in a nested map from one team id to another and writes both directions on every
 * set, so a lookup gives the same value either way round. GetRelation throws KeyNotFoundException
 * for a pair that was never set.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class FeelingsDictionary : FeelingsAbstract
    {
        private Dictionary<int, Dictionary<int, float>> _relations = new Dictionary<int, Dictionary<int, float>>();
        private List<Team> _teams = new List<Team>();


        public void SetRelation(int id1, int id2, float feelings)
        {
            SetRelationOneWay(id1, id2, feelings);
            SetRelationOneWay(id2, id1, feelings);
        }
        
        /// <summary>
        /// Creates the inner map for id1 on first use. A later call for the same pair overwrites
        /// the value.
        /// </summary>
        private void SetRelationOneWay(int id1, int id2, float feelings)
        {
            if (!_relations.TryGetValue(id1, out var dictionary))
            {
                dictionary = new Dictionary<int, float>();
                _relations[id1] = dictionary;
            }

            dictionary[id2] = feelings;
        }


        public override float GetRelation(Team team1, Team team2)
        {
            return _relations[team1.Id][team2.Id];
        }
    }
}
