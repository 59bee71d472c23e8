/*
 * Builds a small console window for a poster holder. It has an image URL text box that reads
 * through GetText and writes through SetText, and two sliders, labelled Width and Height, bound to
 * the holder's Data. Nothing is stored in the UI itself; every value goes straight to the focused
 * holder.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class PosterHolderUi : ConsoleUi<PosterHolder>
{
    public static ILocFile _locFile = Loc.GetFile("Decor_PosterHolderUI");
    public PosterHolderUi(PosterHolder focus) : base(focus){}

    protected override ConsoleWindow BuildInterface(string suggestedName = "")
    {
        // A window centred on screen, using 0.4 by 0.25 of it, with the text prompt turned off.
        ConsoleWindow consoleWindow = base.NewWindow(0, "", new CentralRectangle(0.4f, 0.25f));
        consoleWindow.DisplayTextPrompt = false;
        ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment(InsertPosition.LastSegment);
        screenSegmentStandard.SpaceAbove = 30f;
        // The text box shows the holder's current text, and each edit is passed to SetText.
        screenSegmentStandard.AddInterpretter<TextInput<PosterHolder>>(TextInput<PosterHolder>.Quick(_focus, M.m<PosterHolder>(x => x.GetText()), _locFile.Get("Input_ImageURL", "Image URL"),
            new ToolTip(_locFile.Get("Input_ImageURL_Tip", "Type a URL into the box below to download an image for the poster- you can also set the dimensions of the poster using the sliders"), 200f), (x, val) => x.SetText(val)));
        screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithNub<Var<float>>>(Quick.SliderNub(_focus.Data, x => "Width", null));
        screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithNub<Var<float>>>(Quick.SliderNub(_focus.Data, x => "Height", null));
        return consoleWindow;
    }
}
