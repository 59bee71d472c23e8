/*
 * Pole piece of the spinner system that lets blade groups be stacked. It reports connection type
 * 0, accepts only type 0 from above and only type 1 in every other direction. When linked, it
 * shows the governing spinner's thrust bars.
 */
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity.MeshMaking;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class HelicopterPoleExtension : HelicopterComponent
{
    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

    protected override int ConnectionType => 0;

    static HelicopterPoleExtension()
    {
        HelicopterPoleExtension._locFile = Loc.GetFile("Heli_Component");
    }

    public override void TagFeelerConnectRules(IConnectionTypes feeler)
    {
        base.TagFeelerConnectRules(feeler);
        // Upward, only type 0 connects, so further type-0 pieces stack on top. Every other
        // direction takes type 1 and refuses type 0.
        if (feeler.LocalOutDirection == Vector3i.up)
        {
            feeler.SetNoConnection(1);
            feeler.SetConnection(0);
            return;
        }
        feeler.SetConnection(1);
        feeler.SetNoConnection(0);
    }

    public override void InspectFeelerBeforeDirection(HeliSpinnerFeeler feeler, Vector3i localDirection, int index, int positionIndex)
    {
        // The feeler's radius is reset to 0 at this part for every direction it explores.
        feeler.Radius = 0;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Dedi-pole", true), _locFile.Get("SpecialDescription", "Pole extension of the dedicated helicopter blade system- this allows the blades to be stacked", true));
        if (LinkedUp)
        {
            Node.GoverningBlock.AppendThrustData(tip, 500);
        }
    }
}
