/*
 * Builds the sticky foot's console screen, with sliders for the focused foot's Clearance and
 * Stickiness and two buttons that spread its settings. Each button copies the focused foot's data
 * into CopyPaster once, then pastes it into each other foot in the main construct's StickyFeet
 * list, which feet join through StateChanged. The second button also requires the target foot to
 * sit on the same construct or subconstruct.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Feet
{
    /// <summary>
    /// Allows the configuration of sticky feet
    /// </summary>
    public class StickyFootTab : SuperScreen<StickyFoot>
    {
        // Fields --------------------------------------------------------------
        public static ILocFile _locFile = Loc.GetFile("Land_StickyFoot_Tab");

        // Methods -------------------------------------------------------------
        public StickyFootTab(ConsoleWindow window, StickyFoot focus) : base(window, focus)
        {
        }

        public override void Build()
        {
            var sliderSegment = CreateStandardSegment(0);
            sliderSegment.SpaceAbove = 20;
            sliderSegment.SpaceBelow = 20;

            sliderSegment.AddInterpretter(Quick.Slider<StickyFootData>(_focus.Data, I => "Clearance", null));
            sliderSegment.AddInterpretter(Quick.Slider<StickyFootData>(_focus.Data, I => "Stickiness", null));

            var buttonRow = CreateTableSegment(2, 1);
            buttonRow.SpaceBelow = 20;
            buttonRow.SqueezeTable = false;

            buttonRow.AddInterpretter(Button.Quick(_locFile.Get("Button_ApplyToAll", "Apply to all", true), new ToolTip(_locFile.Get("Button_ApplyToAll_Tip", "Apply this setting to all sticky feet", true), 200), () =>
            {
                // Copy has to run before the loop, since every Paste writes whatever was last
                // copied.
                CopyPaster.Copy(_focus.Data);

                foreach (var foot in _focus.MainConstruct.iBlockTypeStorage.StickyFeet.Blocks)
                {
                    // Skips the focused foot, which is the source of the copied values.
                    if (foot != _focus)
                    {
                        CopyPaster.Paste(foot.Data);
                    }
                }
            }));

            buttonRow.AddInterpretter(Button.Quick(_locFile.Get("Button_ApplyToAllOnObject", "Apply to all on this object", true), new ToolTip(_locFile.Get("Button_ApplyToAllOnObject_Tip", "Apply this setting to all sticky feet on this part of the vehicle", true), 200), () =>
            {
                CopyPaster.Copy(_focus.Data);

                foreach (var foot in _focus.MainConstruct.iBlockTypeStorage.StickyFeet.Blocks)
                {
                    if (foot != _focus)
                    {
                        // Pastes only into feet whose GetConstructableOrSubConstructable matches
                        // the focused foot's, so feet on other parts of the vehicle keep their
                        // values.
                        if (foot.GetConstructableOrSubConstructable() == _focus.GetConstructableOrSubConstructable())
                        {
                            CopyPaster.Paste(foot.Data);
                        }
                    }
                }
            }));
        }
    }
}
