/*
 * A steam tank block that adds its size's tank capacity to a shared storage node. On joining a
 * construct, it adds itself to that construct's SteamTankNodeSet, creating the set if none exists.
 * When lost, it leaves the set, and it empties its storage first if it was killed or separated.
 * Its tooltip shows pressure and capacity only once it is linked up, and its secondary action
 * opens the stats window when stats exist.
 */
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class SteamTank : SteamStorageNodeComponent<SteamTankNode, SteamTankFeeler, SteamTankConnectedTypeInfo> {
    protected override int ConnectionType => 0;
    protected override float ComponentSteamCapacity => Size.TankCapacity;

    public override bool AllowStealingOfComponentsForHeadlessSets => true;

    public override void StateChanged(IBlockStateChange change) {
        base.StateChanged(change);
        
        if (change.IsAvailableToConstruct) {
            // GetOrConstruct builds the tank node set the first time any tank joins this
            // construct.
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets
                .GetOrConstruct<SteamTankNodeSet>((MainConstruct) MainConstruct, mainConstruct => new SteamTankNodeSet(mainConstruct))
                .AddBlock(this);
        } else if (change.IsLostToConstructOrConstructLost) {
            if (change.KilledOrSeparated) {
                // Steam is zeroed only when the tank was killed or separated, not on other kinds
                // of loss.
                StorageModule.SetAmount(0);
            }
            
            // Removal uses Get, so it expects a set that an earlier join created.
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SteamTankNodeSet>().RemoveBlock(this);
        }
    }

    public override void Secondary(Transform T) {
        // With no stats attached, the secondary action does nothing.
        if (Stats != null) new SteamStatStandaloneUi(Stats).ActivateGui();
    }

    protected override void AppendToolTip(ProTip tip) {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats),
            item.Description.ToString());
        // Pressure and the stats prompt are shown only after the tank has linked up.
        if (!LinkedUp) return;
        SteamSharedUiHelper.AppendPressureAndCapacityBar(tip, StorageModule);
        if (Stats != null) SteamSharedUiHelper.AppendQToSteamStatPrompt(tip);
    }
}
