/*
 * Applies the local player's fleet colours to their faction, and also their own flag art when that
 * is enabled. Flag posts redraw only when OverrideArt reports a change. PostLoad hooks this to the
 * flag download so the art is applied again once the files arrive.
 */
using SeltaVel.Ftd.Planets.Factions;

namespace SeltaVel.PlayerProfiles;

public class MCustomisation_Ftd : MCustomisation_Abstract
{
    public override void UpdateFactionWithChanges()
    {
        FactionSpecifications.i.GetFaction(global::GAME_STATE.MyTeam).OverrideFleetColors(FleetColors);
        if (!Flags.UseOwnFlags)
        {
            return;
        }

        if (FactionSpecifications.i.GetFaction(global::GAME_STATE.MyTeam)
            .OverrideArt(Flags.EmblemSmall, Flags.EmblemLarge))
        {
            AIFlagPost.UpdateAllArt();
        }
    }

    public override void PostLoad(LoadStatus loadStatus)
    {
        base.PostLoad(loadStatus);
        Flags.OnDownloadFinish += UpdateFactionWithChanges;
    }
}
