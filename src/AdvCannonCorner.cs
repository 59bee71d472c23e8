/*
 * A corner cooling vent that differs from AdvCannonVenting only in its connection rules, tooltip
 * name and connection instructions. Connection type 2 is allowed on just the down and back faces,
 * which lets a cooler line turn a corner.
 */
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

// cooler corner piece
public class AdvCannonCorner : AdvCannonVenting
{
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("APS_CannonCorner");

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        // The base rules run first, then type 2 is explicitly set open on down and back and closed
        // on the other four faces.
        base.TagFeelerConnectRules(feeler);

        // coolers only connect to other coolers on 2 axes
        if (feeler.LocalOutDirection == Vector3i.down || feeler.LocalOutDirection == Vector3i.back)
            feeler.SetConnection(2);
        else
            feeler.SetNoConnection(2);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        // The text comes from this class's loc file, with English fallbacks.
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Cooling Vent corner"), _locFile.Get("SpecialDescription", "Cools the barrels after firing."));
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", " Connect to an APS firing piece, gauge increaser or cooler.");
    }
}
