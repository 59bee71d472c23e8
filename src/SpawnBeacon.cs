/*
 * A respawn beacon block that describes itself in an info-only tooltip and stays in the main
 * construct's avatar respawner store while it is available to that construct.
 */
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
public class SpawnBeacon : Block
{
    public static ILocFile _locFile = Loc.GetFile("Misc_SpawnBeacon");

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(SpawnBeacon._locFile.Get("SpecialName", "Respawn beacon", true), SpawnBeacon._locFile.Get("SpecialDescription", "Allows you to respawn at its location if your character dies", true));
        SpawnBeacon._locFile.Get("Return_CanRespawnHere", "This is a spawn beacon, if you die you can respawn here", true);
        tip.InfoOnly = true;
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Added when the block becomes available and removed when it or the construct is lost;
        // other changes leave the store alone.
        if (change.IsAvailableToConstruct)
        {
            this.MainConstruct.iBlockTypeStorage.AvatarRespawnerStore.Add(this);
        }
        else
        if (change.IsLostToConstructOrConstructLost)
        {
            this.MainConstruct.iBlockTypeStorage.AvatarRespawnerStore.Remove(this);
        }
    }
}
