/*
 * A long cooling vent that changes only connection type 2 faces, tooltip text and connection
 * instructions from AdvCannonVenting. Type 2 is open on the right, left and back faces and closed
 * on up, down and forward.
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

// a long cooling vent
public class AdvCannonSplitter : AdvCannonVenting
{
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("APS_CannonSplitter");

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        // The base rules are applied first; afterwards type 2 is explicitly opened or closed on
        // each face.
        base.TagFeelerConnectRules(feeler);

        // coolers only connect at the back and sides
        if (feeler.LocalOutDirection == Vector3i.right || feeler.LocalOutDirection == Vector3i.left || feeler.LocalOutDirection == Vector3i.back)
            feeler.SetConnection(2);
        else
            feeler.SetNoConnection(2);
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        // The name and description come from this class's loc file, with English fallbacks.
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Cooling Vent splitter"), _locFile.Get("SpecialDescription", "Cools the barrels after firing and allows connections in multiple directions"));
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", " Connect to an APS firing piece, gauge increaser or cooler.");
    }
}
