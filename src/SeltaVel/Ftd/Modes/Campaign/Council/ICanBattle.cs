/*
 * Decides whether a team may join an alliance, given the current allies and enemies.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public interface ICanBattle
    {
        bool CanAddToAlliance( Team team, List<Team> alliance, List<Team> enemies );
    }
}
