/*
 * Battle rule that permits every war and every alliance addition, whatever the teams involved.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class CanAlwaysBattle : ICanBattle
    {
        public bool WarPossible(List<Team> firstAlliance, List<Team> secondAlliance)
        {
            return true;
        }

        public bool CanAddToAlliance(Team team, List<Team> alliance, List<Team> enemies)
        {
            return true;
        }
    }
}
