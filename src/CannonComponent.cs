/*
 * Forms the abstract base for CRAM block components. While a component is linked, it forwards the
 * Q interaction and tooltip building to the governing block. Its localisation file is loaded once
 * by the static constructor.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// Basic component type for the CRAM block
/// </summary>
public abstract class CannonComponent : BlockComponent<CramNode, CramFeeler, CramConnectedTypeInfo>
{
    public static ILocFile _locFile;

    static CannonComponent()
    {
        _locFile = Loc.GetFile("CRAM_Component");
    }

    public override void Secondary(Transform T)
    {
        // An unlinked component ignores the interaction, and its tooltip keeps only the base
        // content.
        if (LinkedUp)
        {
            Node.GoverningBlock.Secondary(T);
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        if (LinkedUp)
        {
            Node.GoverningBlock.BuildToolTip(tip);
            tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact with the cannon"));
        }
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to a CRAM Cannon");
    }
}
