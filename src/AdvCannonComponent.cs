/*
 * Base for APS parts: when a part is linked to a firing piece, secondary interaction is forwarded
 * to that piece and the tooltip gains a hint to press Q to interact with it.
 */
using SeltaVel.Core.Networking;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public abstract class AdvCannonComponent : BlockComponent<AdvCannonNode, AdvCannonFeeler, AdvCannonConnectedTypeInfo>
{
    public static ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("APS_CannonComponent");

    public override void Secondary(Transform T)
    {
        if(LinkedUp)
        {
            Node.GoverningBlock.Secondary(T);
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        if (LinkedUp)
        {
            tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact with the connected firing piece"));
        }
    }
}
