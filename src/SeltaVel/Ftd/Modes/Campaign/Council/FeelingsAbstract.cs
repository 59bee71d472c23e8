/*
 * Derives every feeling from one abstract pairwise relation. The alliance feeling is the relation
 * itself, the war feeling is one minus it, and neutrality is a flat 0.5. GetFeelings sums how a
 * team feels about allying with each member of the first list and fighting each member of the
 * second.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public abstract class FeelingsAbstract : IFeelings
    {
        public abstract float GetRelation(Team team1, Team team2);

        
        public float GetFeelings(Team us, List<Team> allies, List<Team> enemies)
        {
            float feelings = 0;
            foreach (var ally in allies)
            {
                feelings += GetFeelingsAboutAlliance(us, ally);
            }

            foreach (var enemy in enemies)
            {
                feelings += GetFeelingsAboutWar(us, enemy);
            }

            return feelings;
        }

        public float GetFeelingsAboutAlliance(Team team1, Team team2)
        {
            return GetRelation(team1, team2);
        }

        /// <summary>
        /// Example: a relation of 0.8 gives a war feeling of 0.2.
        /// </summary>
        public float GetFeelingsAboutWar(Team team1, Team team2)
        {
            return 1 - GetRelation(team1, team2);
        }

        public float GetFeelingsAboutNeutrality(Team team1, Team team2)
        {
            return 0.5f;
        }
    }
}
