/*
 * Builds the configuration window for a smoke generator. It has a drop-down that switches between
 * the stopped, smoke and flame emission modes, sliders for six particle physics settings, RGB
 * colour controls, a colour preview, and a reset button. The mode items are built once in the
 * constructor with localised labels; BuildInterface only lays out the controls. Every control
 * reads and writes the generator's shared SmokeData directly, and no change triggers a rebuild.
 */
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;

namespace SeltaVel.Blocks.Decorative.SmokeGens
{
    public class SmokeGeneratorUi : ConsoleUi<SmokeGenerator>
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        /// <summary>
        /// The constructor replaces this with a drop-down filled with the three emission modes.
        /// </summary>
        private DropDownMenuAlt<EmissionType> _dropDownMenuOfTypes = new DropDownMenuAlt<EmissionType>(TextAnchor.MiddleCenter);

        static SmokeGeneratorUi()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("SmokeGenerator");
        }

        public SmokeGeneratorUi(SmokeGenerator focus) : base(focus)
        {
            // The items are created once per window object, so their labels use the localisation
            // loaded when the window is constructed.
            _dropDownMenuOfTypes = new DropDownMenuAlt<EmissionType>(TextAnchor.MiddleCenter);
            _dropDownMenuOfTypes.SetItems(new DropDownMenuAltItem<EmissionType>[]
            {
                new DropDownMenuAltItem<EmissionType>
                {
                    ObjectForAction = EmissionType.stopped,
                    Name = _locFile.Get("Mode_Stopped", "Stopped"),
                    ToolTip = _locFile.Get("Mode_Stopped_Tip", "Stop the particle system")
                },
                new DropDownMenuAltItem<EmissionType>
                {
                    ObjectForAction = EmissionType.smoke,
                    Name = _locFile.Get("Mode_Smoke", "Smoke"),
                    ToolTip = _locFile.Get("Mode_Smoke_Tip", "Show smoke particles")
                },
                new DropDownMenuAltItem<EmissionType>
                {
                    ObjectForAction = EmissionType.flame,
                    Name = _locFile.Get("Mode_Flame", "Flame"),
                    ToolTip = _locFile.Get("Mode_Flame_Tip", "Show flame particles")
                }
            });
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The window is sized as fractions of the screen: it starts 5% from the left and top
            // and is half the width and 90% of the height.
            ConsoleWindow consoleWindow = NewWindow(0, _locFile.Get("WindowTitle", "Smoke generator UI"), new StandardFractional(0.05f, 0.05f, 0.5f, 0.9f));
            consoleWindow.DisplayTextPrompt = false;

            ScreenSegmentStandard smokeGeneratorWindow = consoleWindow.Screen.CreateStandardSegment(0);
            smokeGeneratorWindow.SpaceAbove = 40f;
            StringDisplay modeTitle = smokeGeneratorWindow.AddInterpretter(StringDisplay.Quick(_locFile.Get("Description_Mode", "<i>Pick your particle type:</i>")));
            modeTitle.Justify = new TextAnchor?(TextAnchor.UpperLeft);
            // Picking a mode writes straight into Data.EmissionType; the current entry is the one
            // equal to its value.
            smokeGeneratorWindow.AddInterpretter(new DropDown<SmokeGenerator, EmissionType>(_focus, _dropDownMenuOfTypes, (SmokeGenerator I, EmissionType b) => (EmissionType)I.Data.EmissionType == b, delegate (SmokeGenerator I, EmissionType b)
            {
                I.Data.EmissionType.Us = b;
            }));
            smokeGeneratorWindow.AddInterpretter(new Blank(30f));

            StringDisplay settingsTitle = smokeGeneratorWindow.AddInterpretter(StringDisplay.Quick(_locFile.Get("Description_Settings", "<i>Adjust the particle physics:</i>")));
            settingsTitle.Justify = new TextAnchor?(TextAnchor.UpperLeft);
            // Each slider picks a SmokeData property by name: Speed, Size, Lifetime, Gravity, Drag
            // and ParticleFactor, in that order.
            smokeGeneratorWindow.AddInterpretter(Quick.SliderNub<SmokeData>(_focus.Data, (SmokeData t) => "Speed", null));
            smokeGeneratorWindow.AddInterpretter(Quick.SliderNub<SmokeData>(_focus.Data, (SmokeData t) => "Size", null));
            smokeGeneratorWindow.AddInterpretter(Quick.SliderNub<SmokeData>(_focus.Data, (SmokeData t) => "Lifetime", null));
            smokeGeneratorWindow.AddInterpretter(Quick.SliderNub<SmokeData>(_focus.Data, (SmokeData t) => "Gravity", null));
            smokeGeneratorWindow.AddInterpretter(Quick.SliderNub<SmokeData>(_focus.Data, (SmokeData t) => "Drag", null));
            smokeGeneratorWindow.AddInterpretter(Quick.SliderNub<SmokeData>(_focus.Data, (SmokeData t) => "ParticleFactor", null));

            consoleWindow.Screen.CreateSpace(0);

            ScreenSegmentStandard colorWindow = consoleWindow.Screen.CreateStandardSegment(0);
            StringDisplay colorTitle = colorWindow.AddInterpretter(StringDisplay.Quick(_locFile.Get("Description_Colors", "<i>Adjust the colors:</i>")));
            colorTitle.Justify = new TextAnchor?(TextAnchor.UpperLeft);

            // The RGB controls edit Data.Color in place within the colour segment.
            new SeltaVel.Ui.Consoles.Builders.ColorBuilder(colorWindow).RgbAdjust(_focus.Data.Color, true);


            ScreenSegmentStandardHorizontal colorPreviewWindow = consoleWindow.Screen.CreateStandardHorizontalSegment();
            // The preview reads I.Color through a getter, so it shows the current colour rather
            // than the one at build time.
            colorPreviewWindow.AddInterpretter(new SubjectiveColorDisplay<SmokeData>(_focus.Data, M.m<SmokeData>(_locFile.Get("Section_ColorPreview", "Color preview")), M.m<SmokeData>(new ToolTip(_locFile.Get("Section_ColorPreview_Tip", "The color of the smoke"), 200f)), M.m<SmokeData>((SmokeData I) => (Color)I.Color)) { PrescribedHeight = new PixelSizing(60f, Dimension.Height) }); ;
            // Both preview and button are given 60 pixels of height so they line up in the
            // horizontal row.
            colorPreviewWindow.AddInterpretter(SubjectiveButton<SmokeGenerator>.Quick(_focus, _locFile.Get("Button_ResetColors", "Reset colors to defaults"), new ToolTip(_locFile.Get("Button_ResetColors_Tip", "Reset to the default colors"), 200f), delegate (SmokeGenerator I)
            {
                I.ResetColor();
            })).PrescribedHeight = new PixelSizing(60f, Dimension.Height);
            // Adds 40 pixels below the row, matching the 40 above the first segment.
            colorPreviewWindow.SpaceBelow = 40f;


            return consoleWindow;
        }
    }
}
