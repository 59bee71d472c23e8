/*
 * Rebuilds the list of spectate targets from the global construct list. Each target is labelled
 * with the construct's name and faction abbreviation, for example "Alpha [T1]", and follows its
 * force's live position. Single-player and connected games filter the constructs differently.
 */
using SeltaVel.Core;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.Types;
using SeltaVel.Ftd;

namespace SeltaVel.Ftd.Avatar.Respawning;

public class SpectatorPoints : PointCollection<SpectationPoint>
{
    /// <summary>
    /// Clears the list first, so repeated calls replace the points rather than append to them.
    /// </summary>
    public void GetSpectatePoints()
    {
        Points.Clear();
        if (Net.IsConnected)
        {
            MultiplayerLogic();
        }
        else
        {
            SingleplayerLogic();
        }
    }

    /// <summary>
    /// Skips destroyed constructs and lists every other construct of any team.
    /// </summary>
    private void SingleplayerLogic()
    {
        foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
        {
            if (!constructable.Destroyed)
            {
                string factionTag = constructable.Team.FactionSpec().AbreviatedName;
                string name = constructable.GetName();
                Add(new SpectationPoint(name + " [" + factionTag + "]", new UniversePositionReturnForce(constructable.GetForce())));
            }
        }
    }

    /// <summary>
    /// Works in two passes. The first notes whether any construct on the local team is
    /// team-protected. If so, the second pass lists only local-team constructs, otherwise it lists
    /// every construct; for example, one protected local ship hides all enemy constructs from the
    /// list.
    /// </summary>
    private void MultiplayerLogic()
    {
        bool localTeamProtected = false;
        foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
        {
            if (constructable.GetTeam() == GAME_STATE.MyTeam && constructable.GetTeamProtected())
            {
                localTeamProtected = true;
            }
        }
        foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
        {
            if (!localTeamProtected || constructable.GetTeam() == GAME_STATE.MyTeam)
            {
                string factionTag = constructable.Team.FactionSpec().AbreviatedName;
                string name = constructable.GetName();
                Add(new SpectationPoint(name + " [" + factionTag + "]", new UniversePositionReturnForce(constructable.GetForce())));
            }
        }
    }
}
