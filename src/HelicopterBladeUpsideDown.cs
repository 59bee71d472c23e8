/*
 * A blade variant that is drawn flipped and pushes the opposite way. It negates the spin its base
 * class computes, so the same rotation yields downforce instead of lift.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class HelicopterBladeUpsideDown : HelicopterBlade
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

    static HelicopterBladeUpsideDown()
    {
        HelicopterBladeUpsideDown._locFile = Loc.GetFile("Heli_BladeUpsideDown");
    }

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();
        // Turning the mesh 180° about y and z draws the blade upside down without changing the
        // block's own rotation.
        ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, -180f, -180f));
    }

    protected override float CalcVelocity()
    {
        return -base.CalcVelocity();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.InfoOnly = true;
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Helicopter blade (upside down)", true), _locFile.Get("SpecialDescription", "Provides always-down downforce when placed horizontally or downforce in the downwards direction of the blade when placed vertically while spun at an angular velocity", true));
        // Modes 1 and 2 each add a line saying where the downforce points; other modes add
        // nothing.
        if (mode == 1)
        {
            tip.Add(Position.BodyTopOrNowhere, _locFile.Get("Return_DownforceWorldVertical", "Downforce always applied world-vertical due to placement", true));
            return;
        }
        if (mode == 2)
        {
            tip.Add(Position.BodyTopOrNowhere, _locFile.Get("Return_DownforceBladeDownwards", "Downforce always applied blade-downwards or blade-upwards due to placement", true));
        }
    }
}
