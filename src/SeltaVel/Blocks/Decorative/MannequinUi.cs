/*
 * Builds the configuration window for a mannequin block. A static constructor loads one
 * localisation file, and BuildInterface takes every title, header, label and tooltip from it, with
 * an English fallback for each key. The window stacks a rotation-time slider, then a
 * position-and-size group bound by property name to the focus's data. After that it adds one
 * header and segment for each body part of the focus, holding yaw, pitch and roll sliders, plus a
 * version slider when the part has more than one variation. The slider setters write straight into
 * each body part's variables.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Decorative
{
    public class MannequinUi : ConsoleUi<Mannequin>
    {
        /// <summary>
        /// Static, so every MannequinUi shares one loaded file. The static constructor assigns it
        /// before any instance is created.
        /// </summary>
        public static ILocFile _locFile;

        private List<Tuple<VarEulerAngles, string>> rotationSlidersList;

        static MannequinUi()
        {
            _locFile = Localisation.Loc.GetFile("Decor_MannequinUI");
        }

        public MannequinUi(Mannequin focus) : base(focus)
        {
            // Pairs each of the sixteen angle properties of the focus's data with an English part
            // name. The order is torso, neck, head, right leg, left leg, right arm, then left arm.
            rotationSlidersList = new List<Tuple<VarEulerAngles, string>>()
            {
                new Tuple<VarEulerAngles, string>(focus.Data.TorsoLowerAngles, "lower torso"),
                new Tuple<VarEulerAngles, string>(focus.Data.TorsoUpperAngles, "upper torso"),
                new Tuple<VarEulerAngles, string>(focus.Data.NeckAngles, "neck"),
                new Tuple<VarEulerAngles, string>(focus.Data.HeadAngles, "head"),
                new Tuple<VarEulerAngles, string>(focus.Data.LegUpperRightAngles, "upper right leg"),
                new Tuple<VarEulerAngles, string>(focus.Data.LegLowerRightAngles, "lower right leg"),
                new Tuple<VarEulerAngles, string>(focus.Data.FootRightAngles, "right foot"),
                new Tuple<VarEulerAngles, string>(focus.Data.LegUpperLeftAngles, "upper left leg"),
                new Tuple<VarEulerAngles, string>(focus.Data.LegLowerLeftAngles, "lower left leg"),
                new Tuple<VarEulerAngles, string>(focus.Data.FootLeftAngles, "left foot"),
                new Tuple<VarEulerAngles, string>(focus.Data.ArmUpperRightAngles, "upper right arm"),
                new Tuple<VarEulerAngles, string>(focus.Data.ArmLowerRightAngles, "lower right arm"),
                new Tuple<VarEulerAngles, string>(focus.Data.HandRightAngles, "right hand"),
                new Tuple<VarEulerAngles, string>(focus.Data.ArmUpperLeftAngles, "upper left arm"),
                new Tuple<VarEulerAngles, string>(focus.Data.ArmLowerLeftAngles, "lower left arm"),
                new Tuple<VarEulerAngles, string>(focus.Data.HandLeftAngles, "left hand"),
            };
        }

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
        }
        
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            ConsoleWindow UI = this.NewWindow(0, _locFile.Get("WindowTitle", "Mannequin configuration"), new ScaledRectangle(10f, 10f, 600f, 780f));

            UI.Screen.CreateHeader(_locFile.Get("Header_AnimationTime", "Animation time"), new ToolTip(_locFile.Get("Header_AnimationTime_Tip", "Set the time it takes the mannequin to switch from one pose to another")));

            var segment = UI.Screen.CreateStandardSegment();
            // The lambda returns a property name, so the string must stay equal to the property's
            // name in MannequinData.
            segment.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider(_focus.Data, t => "RotationTime"));

            // position
            UI.Screen.CreateHeader(_locFile.Get("Header_AdjustPosition", "Adjust position and scale"), new ToolTip(_locFile.Get("Header_AdjustPosition_Tip", "Adjusts the position, scale and orientatation of the mannequin")));

            segment = UI.Screen.CreateStandardSegment();
            segment.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider(_focus.Data, t => "XOffset"));
            segment.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider(_focus.Data, t => "YOffset"));
            segment.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider(_focus.Data, t => "ZOffset"));
            segment.AddInterpretter(Ui.Consoles.Interpretters.Subjective.Numbers.Quick.Slider(_focus.Data, t => "Size"));

            // orientation sliders
            segment = UI.Screen.CreateStandardSegment();
            // The parts, their order and their display names come from the Mannequin itself, so
            // this window shows whatever parts the focus exposes.
            Mannequin.BodyPart[] bodyParts = _focus.BodyParts;
            for (int i = 0; i < bodyParts.Length; i++)
            {
                // bodyPart, variable and partName are declared inside the loop body, so each
                // iteration's lambdas capture their own copies. If the lambdas used bodyParts[i]
                // instead, every slider would read the shared i after the loop had finished.
                var bodyPart = bodyParts[i];
                VarEulerAngles variable = bodyPart.varEulerAngles;
                var partName = bodyPart.displayName;

                // The inserted fragment names the model only for parts with variations. With
                // VariationsCount 3 the tooltip reads "Adjust the orientatation and model  of the
                // head"; with 1 it gets a single space instead.
                UI.Screen.CreateHeader(partName, new ToolTip(_locFile.Format("Header_AdjustOrientation", "Adjust the orientatation {0} of the {1}", bodyPart.VariationsCount > 1 ? "and model " : " ", partName)));

                segment = UI.Screen.CreateStandardSegment();
                // The getter rounds the shown value with Rounding.R1, while the setter stores the
                // raw slider value unrounded. Yaw and roll span -180 to 180, and pitch only -90 to
                // 90.
                segment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mannequin>.Quick(this._focus, -180, 180, 0.1f, 0f, M.m<Mannequin>(I => (float)Core.Help.Rounding.R1(variable.Yaw)), _locFile.Get("Bar_Yaw", "Yaw {0}"), (I, f) => variable.Yaw = f, new ToolTip(_locFile.Format("Bar_Yaw_Tip", "Adjust the yaw of the {0}", partName))));
                segment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mannequin>.Quick(this._focus, -90, 90, 0.1f, 0f, M.m<Mannequin>(I => (float)Core.Help.Rounding.R1(variable.Pitch)), _locFile.Get("Bar_Pitch", "Pitch {0}"), (I, f) => variable.Pitch = f, new ToolTip(_locFile.Format("Bar_Pitch_Tip", "Adjust the pitch of the {0}", partName))));
                segment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<Mannequin>.Quick(this._focus, -180, 180, 0.1f, 0f, M.m<Mannequin>(I => (float)Core.Help.Rounding.R1(variable.Roll)), _locFile.Get("Bar_Roll", "Roll {0}"), (I, f) => variable.Roll = f, new ToolTip(_locFile.Format("Bar_Roll_Tip", "Adjust the roll of the {0}", partName))));

                // A version slider is added only when a part has at least two variations, because
                // a single variation leaves nothing to choose.
                if (bodyPart.VariationsCount > 1)
                {
                    // The stored index is zero-based and the slider is one-based: the getter adds
                    // 1 and the setter subtracts 1. With VariationsCount 3 the slider runs from 1
                    // to 3, and picking 2 stores index 1.
                    segment.AddInterpretter(SubjectiveFloatClampedWithBar<Mannequin>.Quick(_focus, 1, bodyPart.VariationsCount, 1, 
                        M.m<Mannequin>(I => bodyPart.varVariationIndex.Us + 1), _locFile.Get("Bar_Version", "Version {0}"), (I, f) => bodyPart.varVariationIndex.Us = (int)f - 1,
                        new ToolTip(_locFile.Format("Bar_Version_Tip", "Adjust which version of the {0} should be used", partName))));
                }
            }

            foreach (var bodyPart in this._focus.BodyParts)
            {
                var variable = bodyPart.varVariationIndex;
                var partName = bodyPart.displayName;

                segment = UI.Screen.CreateStandardSegment();
            }

            return UI;
        }
    }
}
