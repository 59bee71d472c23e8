/*
 * Builds the laser settings tab for a ShortRangeLaser inside an existing console window, adding
 * sections one after another. The first is a readout of the damage and AP multipliers and
 * inaccuracy, followed by sliders for hold-fire energy and focus distance. Then come a beam width
 * slider, and RGB colour controls with a preview. Sliders are bound by property name to the
 * laser's Data and LaserData objects. Name supplies the tab's localised title and tooltip.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Object = System.Object;

namespace SeltaVel.Blocks.Lasers.Weaponry.Ui
{
    public class ShortRangeLaserTab : SuperScreen<ShortRangeLaser>
    {
        public override Content Name => new Content(_locFile.Get("WindowTitle", "Laser Settings", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Settings specific to the Short range laser are here", true), 200f), "laser");

        public override void Build() {
            CreateHeader(_locFile.Get("Header_CustomiseLaser", "Laser configuration", true), null, InsertPosition.ExistingElements);

            var left = CreateStandardSegment(InsertPosition.ExistingElements);

            // The text comes from a lambda over the laser. It fills {0} and {1} with the damage
            // helper's multipliers and {2} with Accuracy passed through Rounding.R2, so the values
            // are those of the laser when the lambda is evaluated.
            left.AddInterpretter(SubjectiveDisplay<ShortRangeLaser>.Quick(
                                         _focus,
                                         M.m<ShortRangeLaser>(t => _locFile.Format("String_DamageAPInacc", "Damage multiplier: x{0}, AP multiplier: x{1}, Inaccuracy: {2}°",
                                                                                   t._damageHelper.DamageMultiplier, t._damageHelper.ApMultiplier, Rounding.R2(t.Accuracy)))));

            // Each slider is bound to a property through the name string nameof returns, so
            // renaming the property in code keeps the binding. Hold-fire energy lives on Data
            // (ConventionalLaserData), while focus distance and width bind to LaserData.
            left.AddInterpretter(
                Quick.Slider<ConventionalLaserData>(
                    _focus.Data,
                    t => nameof(ConventionalLaserData.HoldFireEnergyPercentage),
                    null
                ));
            left.AddInterpretter(
                Quick.Slider<ShortRangeLaserData>(
                    _focus.LaserData,
                    t => nameof(ShortRangeLaserData.FocusDistance),
                    null
                ));

            // A 30-unit gap before each new header separates the sections.
            CreateSpace(30);
            CreateHeader(_locFile.Get("Header_CustomiseBeamSize", "Beam size adjustment", true), null, InsertPosition.ExistingElements);
            var beamSize = CreateStandardSegment(InsertPosition.ExistingElements);
            beamSize.AddInterpretter(
                Quick.Slider<ShortRangeLaserData>(
                    _focus.LaserData,
                    t => nameof(ShortRangeLaserData.WidthFactor),
                    null
                ));


            CreateSpace(30);
            CreateHeader(_locFile.Get("Header_CustomiseColors", "Customise laser beam color", true), null, InsertPosition.ExistingElements);
            var right = CreateStandardSegment(InsertPosition.ExistingElements);
            // The builder adds RGB adjusters to the right segment for LaserData.Color. The preview
            // below reads the same Color, casting it through Var<Color> to a plain Color, and has
            // a fixed height of 60 pixels.
            var builder = new ColorBuilder(right);
            builder.RgbAdjust(_focus.LaserData.Color, false);
            right.AddInterpretter(new SubjectiveColorDisplay<ShortRangeLaserData>(
                                          _focus.LaserData,
                                          M.m<ShortRangeLaserData>(_locFile.Get("Popup_ColorPreview", "Color preview", true)),
                                          M.m<ShortRangeLaserData>(
                                              new ToolTip(_locFile.Get("Popup_ColorPreview_Tip", "The color of the light", true), 200f)),
                                          M.m<ShortRangeLaserData>(I => (Color)(Var<Color>) I.Color))
                                  {PrescribedHeight = new PixelSizing(60f)});
        }

        /// <summary>
        /// Looked up once for the class and used by both Name and Build for every string on the
        /// tab.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Laser_ShortRangeUI");

        public ShortRangeLaserTab(ConsoleWindow window, ShortRangeLaser focus) : base(window, focus) { }
    }
}
