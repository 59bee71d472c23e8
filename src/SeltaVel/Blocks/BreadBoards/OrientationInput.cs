/*
 * Outputs the vehicle's roll, pitch or yaw angle, chosen by OrientationType. A static constructor
 * builds one drop-down menu shared by all instances, and PopulateSegment attaches it so the user's
 * choice is written into OrientationType. Orientation reads the chosen angle from the construct,
 * and Run and GetString both call it.
 */
using System;
using System.Linq;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;

namespace SeltaVel.Blocks.BreadBoards
{
    [LocalBoardComponentScraped("###Breadboards_OrientationInput.Attribute_OrientationInput", "Orientation input", "Passes the vehicle roll, pitch or yaw to the outputs.")]
    public class OrientationInput : BreadboardModuleInput
    {
        public static ILocFile _locFile = Loc.GetFile("Breadboards_OrientationInput");
        /// <summary>
        /// Static and shared by every instance, so the three items are built once rather than per
        /// component.
        /// </summary>
        private static readonly DropDownMenuAlt<OrientationType> DropDownMenu;

        static OrientationInput()
        {
            try
            {
                // C# runs the static field initialisers, including _locFile, before this body, so
                // the localised item names can be read here.
                OrientationInput.DropDownMenu = new DropDownMenuAlt<OrientationType>(TextAnchor.MiddleCenter);
                OrientationInput.DropDownMenu.SetItems(new DropDownMenuAltItem<OrientationType>[]
                {
                    new()
                        {
                            // The ObjectForAction values are what the drop-down passes to the
                            // setter in PopulateSegment; the tooltips state the angle ranges, such
                            // as -90 to +90 for roll.
                            Name = OrientationInput._locFile.Get("DropDown_Roll", "Roll"), ToolTip = OrientationInput._locFile.Get("DropDown_Roll_Tip", "The angle of vehicle roll (-90 is rolled to the left) (+90 is rolled to the right)"), ObjectForAction = BreadBoards.OrientationType.Roll
                        },
                    new()
                        {
                            Name = OrientationInput._locFile.Get("DropDown_Pitch", "Pitch"), ToolTip = OrientationInput._locFile.Get("DropDown_Pitch_Tip", "The angle of vehicle pitch (-90 is pitched vertically upwards) (+90 is pitched vertically down)"), ObjectForAction = BreadBoards.OrientationType.Pitch
                        },
                    new()
                        {
                            Name = OrientationInput._locFile.Get("DropDown_Yaw", "Yaw"), ToolTip = OrientationInput._locFile.Get("DropDown_Yaw_Tip", "The angle of vehicle yaw (0 is north, 90 is east, 180 is south, -90 is west)"), ObjectForAction = BreadBoards.OrientationType.Yaw
                        }
                });
            }
            catch (Exception)
            {
            }
        }

        public override Guid ComponentTypeId => new Guid("6f6fd8d7-ac14-47ed-a8bc-0345813ef5f4");

        public override string Description => OrientationInput._locFile.Get("String_Description", "Outputs the roll, pitch, or yaw of the vehicle to all all connected outputs.");

        [LocalVariableScraped(0U, "###Breadboards_FlagshipInput.Attribute_OrientationType", "Orientation type", "")]
        public Var<OrientationType> OrientationType { get; set; } = new(BreadBoards.OrientationType.Roll);

        public OrientationInput()
        {
            // Sets the default width and creates one output; more can be added up to MaxOutputs.
            Width.AlterDefault(50f);
            CreateOutput();
        }

        public override string GetString()
        {
            // Builds a short label from the first character of the type's string, the angle passed
            // through R0 and a degree sign; FirstOrDefault yields the null character for an empty
            // string.
            return string.Format("{0} {1}{2}", this.OrientationType.ToString().FirstOrDefault<char>(), (object)Orientation().R0(), (object)"°");
        }

        public override string DescribeOutput(int i)
        {
            return OrientationInput._locFile.Format("Return_VehicleIsOutput", "The vehicle {0} is output here in degrees", (object)this.OrientationType.Us);
        }

        public override string DescribeOutputLink(int index)
        {
            return string.Format("{0}°", (object)this.OrientationType.Us);
        }

        public override bool Run()
        {
            // Computes the angle once per Run and hands that single value to AssignToOutputs.
            AssignToOutputs(Orientation());
            return true;
        }

        private float Orientation()
        {
            // Returns 0 until a construct is assigned, so the label and Run work on a detached
            // component.
            if (_construct == null)
                return 0f;

            // Stays 0 for any value outside the three listed cases.
            float orientation = 0f;
            switch (this.OrientationType.Us)
            {
                case BreadBoards.OrientationType.Roll:
                    orientation = this._construct.Roll;
                    break;
                case BreadBoards.OrientationType.Pitch:
                    orientation = this._construct.Pitch;
                    break;
                case BreadBoards.OrientationType.Yaw:
                    orientation = this._construct.Yaw;
                    break;
            }

            return orientation;
        }

        public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
        {
            base.PopulateStandardSegment(segment, displayer);
            // Adds a button for extra outputs; MinOutputs and MaxOutputs below give the range 1 to
            // 5 for the output count.
            CreateAddOutputButton(segment, displayer);
        }

        public override int MaxOutputs
            => 5;

        public override int MinOutputs
            => 1;

        public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
        {
            segment.Resize(1, 1);
            // The first lambda marks the current selection; the second stores the picked value
            // into OrientationType.Us.
            segment.AddInterpretter(new DropDown<OrientationInput, OrientationType>(this, OrientationInput.DropDownMenu, (I, f) => I.OrientationType.Us == f, (I, f) => I.OrientationType.Us = f));
        }
    }
}
