/*
 * Inline turbo variant. It looks for its carburettor one down and one forward instead of one up,
 * uses its own localisation file and title, and leaves out the cylinder connection line from the
 * tooltip.
 */
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Types;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class FuelEngineTurboChargerBlockInline : FuelEngineTurboChargerBlock
{
    public   static    ILocFile _locFile;	
    static FuelEngineTurboChargerBlockInline()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("FuelEngines_Exhaust_TurboChargerInline");
    }
    protected override Vector3i ExpectedCarbPosition
    {
        get { return this.LocalPosition + (Vector3i)(this.LocalRotation*new Vector3(0, -1, 1)); }
    }

    protected override void AppendTitle(ProTip tip)
    {
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Inline Turbo Charger", true), _locFile.Get("SpecialDescription", "Attached carburettor generates extra power/fuel burned, bonus depends on amount of exhaust gases flowing through the turbo.", true));
    }
    protected override void AppendInlineText(ProTip tip, int width)
	{
	}	
}
