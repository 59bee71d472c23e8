/*
 * Builds the basic customisation tab for a simple weapon: one standard segment with two sliders
 * bound to the weapon's SWData. Each lambda returns a property name as a string, which ties the
 * slider to the matching idle azimuth or idle elevation property on SimpleWeaponData.
 */
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using static SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;

public class SimpleCannonTab : SuperScreen<WorldWarCannonBase>
{
    public static ILocFile _locFile;

    static SimpleCannonTab()
    {
        _locFile = Loc.GetFile("ACGuns_SimpleCannonTab");
    }

    public override Content Name => new Content(_locFile.Get("Section_SimpleWeaponCustomization", "Simple weapon customization"), new ToolTip(_locFile.Get("Section_SimpleWeaponCustomization_Tip", "Customize this simple weapon"), 200f), "AcSimple");

    public SimpleCannonTab(ConsoleWindow window, WorldWarCannonBase focus)
        : base(window, focus)
    {

    }

    public override void Build()
    {
        ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment();
        // The lambda ignores its argument; only the returned name matters.
        screenSegmentStandard.AddInterpretter(Slider<SimpleWeaponData>(_focus.SWData, (SimpleWeaponData I) => "IdleAzimuth"));
        screenSegmentStandard.AddInterpretter(Slider<SimpleWeaponData>(_focus.SWData, (SimpleWeaponData I) => "IdleElevation"));
    }
}
