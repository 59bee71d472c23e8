/*
 * Exposes one component of the vehicle's most recent control request as a breadboard output. The
 * Drive type variable picks the component, and GetInput reads it from the construct's
 * ControlsRestricted.Last snapshot. Run, GetString and DescribeOutputLink all call GetInput, so
 * the output, the label and the link text show the same number. PopulateSegment adds a drop-down
 * that writes the chosen DriveType back into DriverType.
 */
using System;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Blocks.BreadBoards
{
    [LocalBoardComponentScraped("###Breadboards_ControlInput.Attribute_ControlInput", "Propulsion", "Outputs the total propulsion request of the previous frame")]
    public class ControlInput : BreadboardModuleInput
    {
        /// <summary>
        /// One localisation file shared by all instances; every user-visible string in this class
        /// is read from it by key.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Breadboards_ControlInput");
        public override Guid ComponentTypeId => new Guid("2ddd05d6-37a8-4d5f-8409-85c029aae683");

        public override string Description => string.Format(ControlInput._locFile.Get("String_Description", "Outputs the last total propulsion request to {0} propulsion drive. Positive = right, up, forwards, clockwise, etc."), DriverType.Us);

        /// <summary>
        /// Returns the same text for every index i, naming the selected drive type.
        /// </summary>
        public override string DescribeOutput(int i)
        {
            return ControlInput._locFile.Format("Return_PropulsionDriveIsOutput", "The {0} propulsion drive is output here", DriverType.Us);
        }

        public override string DescribeOutputLink(int index)
        {
            return ControlInput._locFile.Format("Return_RequestIs", "{0} request is {1}", DriverType.Us, GetInput().R2());
        }

        [LocalVariableScraped(0U, "###Breadboards_ControlInput.Attribute_DriveType", "Drive type", "")]
        public Var<DriveType> DriverType { get; set; } = new(DriveType.Up);

        public ControlInput()
        {
            // Sets the default width and creates the single output that Run writes to.
            Width.AlterDefault(100f);
            CreateOutput();
        }

        public override string GetString()
        {
            return string.Format("{0}={1}", DriverType.Us, GetInput().R2());
        }

        public override bool Run()
        {
            AssignToOutputs(GetInput());
            return true;
        }

        private float GetInput()
        {
            // Returns 0 when no construct is assigned yet, so Run and the text methods don't
            // dereference a null construct.
            if (_construct == null)
                return 0f;

            // Starts at 0, which is also the result for any DriveType value not listed in the
            // switch.
            float input = 0f;
            switch (DriverType.Us)
            {
                // The Main, Secondary and Tertiary cases read a drive value directly with GetDrive
                // instead of combining two control inputs.
                case DriveType.Main:
                    input = _construct.ControlsRestricted.Last.GetDrive(Drive.Main);
                    break;
                case DriveType.Secondary:
                    input = _construct.ControlsRestricted.Last.GetDrive(Drive.Secondary);
                    break;
                case DriveType.Tertiary:
                    input = _construct.ControlsRestricted.Last.GetDrive(Drive.Tertiary);
                    break;
                // Axis cases subtract the opposite control from the positive one, giving the
                // signed convention in Description; for example RollRight 1 and RollLeft 0.25 give
                // 0.75, and equal inputs cancel to 0.
                case DriveType.Roll:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.RollRight) - _construct.ControlsRestricted.Last.GetInput(ControlType.RollLeft);
                    break;
                case DriveType.Pitch:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.PitchUp) - _construct.ControlsRestricted.Last.GetInput(ControlType.PitchDown);
                    break;
                case DriveType.Yaw:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.YawRight) - _construct.ControlsRestricted.Last.GetInput(ControlType.YawLeft);
                    break;
                case DriveType.Forwards:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.Forwards) - _construct.ControlsRestricted.Last.GetInput(ControlType.Backwards);
                    break;
                case DriveType.Up:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.Up) - _construct.ControlsRestricted.Last.GetInput(ControlType.Down);
                    break;
                case DriveType.Right:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.Starboard) - _construct.ControlsRestricted.Last.GetInput(ControlType.Port);
                    break;
                // Script channels A to E have no opposing control, so their single value passes
                // through unchanged.
                case DriveType.A:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.ScriptA);
                    break;
                case DriveType.B:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.ScriptB);
                    break;
                case DriveType.C:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.ScriptC);
                    break;
                case DriveType.D:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.ScriptD);
                    break;
                case DriveType.E:
                    input = _construct.ControlsRestricted.Last.GetInput(ControlType.ScriptE);
                    break;
            }
            return input;
        }

        public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
        {
            segment.Resize(1, 1);
            // The first lambda marks the currently selected entry and the second stores the user's
            // choice into DriverType.Us.
            segment.AddInterpretter(new DropDown<ControlInput, DriveType>(this, ModdingDropDownsFtd.DDM_DriveTypeGet, (i, t) => i.DriverType == t, (I, t) => I.DriverType.Us = t));
        }

        public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
        {
            base.PopulateStandardSegment(segment, displayer);
            CreateAddInputButton(segment, displayer);
        }
    }
}
