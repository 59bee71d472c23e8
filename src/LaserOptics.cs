/*
 * An optics piece of the laser system with connection type 0. Secondary forwards the click to the
 * node's governing block. Once the piece is linked, its tooltip turns Node.Attenuation into range
 * and water falloff figures.
 */
using UnityEngine;
using SeltaVel.Core.Attributes.ClassUtilities;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Help;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Blocks.Weapons;
using SeltaVel.Ftd.Weapons;

[ClassNotifiesWhenLoaded]
public class LaserOptics : LaserWeaponComponent
{
    protected override int ConnectionType => 0;
    public float Scale => 1f;

    public static ILocFile _locFile = Loc.GetFile("Laser_Optics");

    protected override string GetNotConnectedText()
    {
        // Laser_Optics Return_Connect
        return _locFile.Get("Return_Connect", "<color=red>Not connected</color>. Connect to other optics or onto the laser combiner itself.");
    }

    public override void Secondary(Transform T)
    {
        base.Secondary(T);
        var n = Node;
        // Node and GoverningBlock may both be missing, and the call is forwarded only when both
        // exist.
        if (n is object)
        {
            var g = n.GoverningBlock;
            if (g is object)
            {
                g.Secondary(T);
            }
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        // Unlinked optics show only the base tooltip, because every line below reads Node.
        if (!LinkedUp)
        {
            return;
        }

        var attenuation = Node.Attenuation;
        // This is the fraction kept per 10 m, so each exponent below is the distance divided by
        // 10: 1000 m gives 100, and attenuation 0.001 keeps 0.999^100, about 90.5%.
        var airTransmission = Mathf.Max(0f, 1f - attenuation);
        // Water weakens the beam 20 times as fast; an attenuation of 0.05 or more clamps water
        // transmission to 0.
        var waterTransmission = Mathf.Max(0f, 1f - (attenuation * 20f));
        var proTipSegment_LinesOfText = new ProTipSegment_LinesOfText(600);
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_FiringArc", "Firing arc: \t{0}°", Node.FieldOfFire.R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_Inaccuracy", "Inaccuracy: \t{0}°", Node.Accuracy));
        // Shown as the percentage lost over 100 m, or ten 10 m steps.
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_Attenuation", "Attenuation: \t{0}% / 100m", (100f - (100f * Mathf.Pow(airTransmission, 10f))).R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_DamageAt500", "Damage at 500m: \t{0}%", (100f * Mathf.Pow(airTransmission, 50f)).R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_DamageAt1000", "Damage at 1000m: \t{0}%", (100f * Mathf.Pow(airTransmission, 100f)).R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_DamageAt2000", "Damage at 2000m: \t{0}%", (100f * Mathf.Pow(airTransmission, 200f)).R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_damageAt4000", "Damage at 4000m: \t{0}%", (100f * Mathf.Pow(airTransmission, 400f)).R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_WaterAttenuation", "Water attenuation: \t{0}% / 100m", (100f - (100f * Mathf.Pow(waterTransmission, 10f))).R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_WaterDamAt100", "Water damage at 100m: \t{0}%", (100f * Mathf.Pow(waterTransmission, 10f)).R2()));
        proTipSegment_LinesOfText.AddExtraLine(_locFile.Format ("Tip_WaterDamAt500", "Water damage at 500m: \t{0}%", (100f * Mathf.Pow(waterTransmission, 50f)).R2()));
        tip.Add(proTipSegment_LinesOfText, Position.Top);
        // Adds the shared Q-menu hint after the optics lines.
        ConstructableWeapon.AddQMenuTip(tip);
    }
}
