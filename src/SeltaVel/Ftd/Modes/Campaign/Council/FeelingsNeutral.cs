/*
 * Returns 0.5 for every feeling, including GetFeelings over whole lists. In EvaluateFeelings every
 * arrangement then scores the same and only strength balance differs, and weighted picks treat all
 * allowed teams equally.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class FeelingsNeutral : IFeelings
    {
        
        public float GetFeelings(Team us, List<Team> allies, List<Team> enemies)
        {
            return 0.5f;
        }

        public float GetFeelingsAboutAlliance(Team team1, Team team2)
        {
            return 0.5f;
        }

        public float GetFeelingsAboutNeutrality(Team team1, Team team2)
        {
            return 0.5f;
        }

        public float GetFeelingsAboutWar(Team team1, Team team2)
        {
            return 0.5f;
        }
    }
}
