/*
 * A cooling vent that keeps all AdvCannonVenting behaviour except three things: which faces accept
 * connection type 2, its tooltip name and description, and its connection instructions. Type 2
 * opens on four faces, as set in TagFeelerConnectRules.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

// cooler, can connect to 4 differnt sides
public class AdvCannon4way : AdvCannonVenting
{
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("APS_Cannon4way");

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        // The base rules run first, and then connection type 2 is explicitly set open or closed
        // for every direction. Whatever the base chose for type 2, this block's face rule
        // therefore decides.
        base.TagFeelerConnectRules(feeler);

        // coolers can connect to each other on all but the top and front
        if (feeler.LocalOutDirection == Vector3i.right || feeler.LocalOutDirection == Vector3i.left || feeler.LocalOutDirection == Vector3i.back || feeler.LocalOutDirection == Vector3i.down)
            feeler.SetConnection(2);
        else
            feeler.SetNoConnection(2);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        // The name and description come from this class's loc file, with English fallbacks.
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Cooling Vent 4way"), _locFile.Get("SpecialDescription", "Cools the barrels after firing and allows connections in multiple directions."));
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", " Connect to an APS firing piece, gauge increaser or cooler.");
    }
}
