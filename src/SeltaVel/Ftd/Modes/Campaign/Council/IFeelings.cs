/*
 * Scores a team's feelings about a group of allies and enemies, and about alliance, war or
 * neutrality between two teams.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public interface IFeelings
    {
        float GetFeelings( Team us, List<Team> allies, List<Team> enemies );

        float GetFeelingsAboutAlliance( Team team1, Team team2 );

        float GetFeelingsAboutWar( Team team1, Team team2 );

        float GetFeelingsAboutNeutrality( Team team1, Team team2 );
    }
}
