/*
 * Implements a balloon switch block that toggles every balloon deployer on the construct together.
 * Q (Secondary) flips all deployers to the opposite of the first deployer's state, and the tooltip
 * explains this using strings from a static localisation file.
 */
using System;

using SeltaVel.Blocks;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Core.Types;
using UnityEngine;

public class Switch : Block
{
    public new static ILocFile _locFile;

    public override void Secondary(Transform T)
    {
        // With no balloon deployers there is nothing to toggle, and the count check also keeps
        // Blocks[0] from being read on an empty store.
        if (this.MainConstruct.iBlockTypeStorage.BalloonStore.Count <= 0)
            return;
        // The first deployer decides the direction for all of them. A governed value of 0.03 is
        // below 0.05, so every deployer gets demand 1, while 0.5 gives demand 0.
        float demand = ((Var<float>)this.MainConstruct.iBlockTypeStorage.BalloonStore.Blocks[0].Responder.GovernedValue).Us >= 0.05f ? 0.0f : 1f;
        int index = 0;
        for (int balloonCount = this.MainConstruct.iBlockTypeStorage.BalloonStore.Blocks.Count; index < balloonCount; ++index)
            this.MainConstruct.iBlockTypeStorage.BalloonStore.Blocks[index].SetDemandForBalloon(demand);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(Switch._locFile.Get("SpecialName", "Balloon switch", true), Switch._locFile.Get("SpecialDescription", "Allows you to manually control the balloon deployers on your vehicle", true));
        tip.SetSpecial_Interaction(Switch._locFile.Get("Return_PressQToToggle", "Press <<Q>> to toggle the vehicle's balloon deployers", true));
    }

    static Switch()
    {
        Switch._locFile = Loc.GetFile("Air_BalloonSwitch");
    }
}
