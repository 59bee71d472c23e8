/*
 * Builds the settings window for one smoke dispenser. The static constructor loads the
 * localisation file once, and every label looks up a key in it, falling back to the English
 * default given beside the key. BuildInterface lays out three sliders bound to the dispenser's
 * Data, then an "Apply to all" button in a second segment.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

internal class SmokeDispenserUi : ConsoleUi<SmokeDispenser>
{
    public static ILocFile _locFile;

    static SmokeDispenserUi()
    {
        // Runs once, before the first window is built, so every instance shares this file handle.
        _locFile = Loc.GetFile("LastCompilation_SmokeDispenserUI");
    }

    public SmokeDispenserUi(SmokeDispenser focus)
        : base(focus)
    {
    }

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        // Title and button texts come from the file when the key exists, otherwise from the
        // default string; the fractions 0.35 and 0.25 are handed to the central sizing helper.
        var consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Smoke dispenser config"), WindowSizing.GetSizeCentral(0.35f, 0.25f));
        consoleWindow.DisplayTextPrompt = false;
        var sliderSegment = consoleWindow.Screen.CreateStandardSegment();
        sliderSegment.SpaceAbove = 30f;
        // Each slider finds its Data member by the name string returned from the lambda, so these
        // strings must match member names exactly.
        sliderSegment.AddInterpretter(Quick.Slider(_focus.Data, t => "MaterialPerSec", null));
        sliderSegment.AddInterpretter(Quick.Slider(_focus.Data, t => "TriggerDuration", null));
        sliderSegment.AddInterpretter(Quick.Slider(_focus.Data, t => "FractionOfMaterialBelowWhichToStopDeployingSmoke", null));
        // FirstFree places this segment after the slider segment instead of at a fixed slot.
        var applyToAllSegment = consoleWindow.Screen.CreateStandardSegment(InsertPosition.FirstFree);
        applyToAllSegment.SpaceAbove = 30f;
        // The button acts on the focused dispenser only, through its ApplyToAll.
        applyToAllSegment.AddInterpretter(global::SeltaVel.Ui.Consoles.Interpretters.Simple.Button.Quick(_locFile.Get("Button_ApplyToAll", "Apply to all"), new ToolTip(_locFile.Get("Button_ApplyToAll_Tip", "Apply current settings to all smoke dispensers")), () => _focus.ApplyToAll()));
        return consoleWindow;
    }
}
