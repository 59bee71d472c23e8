/*
 * Adds all its inputs and requests the sum on the control axis chosen by DriverType. Run clears
 * the sum, stops if any input is not ready, and turns NaN into 0. While the construct is being
 * tractored, no request is made. Signed axes are split into a pair of control types: the sign
 * picks the type and the magnitude is the value. Axes A to E, and the main, secondary and tertiary
 * drives, take the signed value directly. GetString shows the last sum.
 */
using System;
using System.Linq;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.ComponentTypes.Bases;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
namespace SeltaVel.Blocks
{
	[LocalBoardComponentScraped("###Breadboards_PropulsionModule.Attribute_Propulsion", "Propulsion", "Input can be assigned to any vehicle control axis. Like the Drive module but better!")]
	public class PropulsionModule : BreadboardModule
	{
		public static ILocFile _locFile;
		static PropulsionModule()
		{
			PropulsionModule._locFile = Loc.GetFile("Breadboards_PropulsionModule");
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("8af1c113-ba3d-46c4-9e38-f7f4daacf192");
			}
		}

		public override string Description
		{
			get
			{
				// The current DriverType.Us is inserted into the localised text, so the
				// description changes with the selected axis.
				return String.Format(PropulsionModule._locFile.Get("String_Description", "Sum of inputs is assigned to {0} propulsion drive. Positive = right, up, forwards, clockwise, etc.", true), this.DriverType.Us);
			}
		}

		public override string DescribeInput(int i)
		{
			return PropulsionModule._locFile.Format("Return_AllInputs", "All inputs are added together and then applied to the {0} drive", new object[]
			{
				this.DriverType
			});
		}

		public override string DescribeOutput(int i)
		{
			return PropulsionModule._locFile.Get("Return_NoOuputs", "No ouputs", true);
		}

		public override string DescribeOutputLink(int index)
		{
			return PropulsionModule._locFile.Get("Return_None", "None", true);
		}

		public override int MaxInputs
		{
			get
			{
				return 5;
			}
		}

		[LocalVariableScraped(0U, "###Breadboards_PropulsionModule.Attribute_DriverType", "Driver type", "")]
		public Var<DriveType> DriverType { get; set; } = new Var<DriveType>(DriveType.Up);

		/// <summary>
		/// Holds the last sum, which GetString shows; Run clears it first, so a run that stops
		/// early shows 0.
		/// </summary>
		private float _input = 0f;

		public PropulsionModule()
		{
			// Starts with one input; more can be added up to MaxInputs of 5.
			this.Width.AlterDefault(100f);
			base.CreateInput(false);
		}

		public override string GetString()
		{
			return string.Format("{0}={1}", this.DriverType.Us, Rounding.R2(this._input));
		}

		public override bool Run()
		{
			this._input = 0f;
			// If any input is not ready, Run returns false and no request is made on this run.
			if (!base.AllInputsReadyOrNotLatched)
			{
				return false;
			}
			// Adds GetCleanFloat over every input; for example, inputs 0.5, -0.2 and 0.3 give 0.6.
			// With no inputs, Sum gives 0.
			this._input = this.BInputs.Us.Sum((BInput t) => t.GetCleanFloat());
			// NaN is replaced by 0 so it never reaches a control request or the displayed value.
			if (float.IsNaN(this._input))
			{
				this._input = 0f;
			}
			// While tractored, the sum is still computed and shown and Run returns true, but no
			// request is made.
			if (!this._construct.DockingRestricted.AmIBeingTractored())
			{
				switch (this.DriverType.Us)
				{
				case DriveType.Main:
					this._construct.ControlsRestricted.MakeRequest(ControlType.drive, this._input);
					break;
				case DriveType.Secondary:
					this._construct.ControlsRestricted.MakeRequest(ControlType.secondaryDrive, this._input);
					break;
				case DriveType.Tertiary:
					this._construct.ControlsRestricted.MakeRequest(ControlType.tertiaryDrive, this._input);
					break;
				case DriveType.Roll:
					// A positive sum requests rollRight with that value; zero or a negative sum
					// requests rollLeft with the negated value. For example, -0.4 sends rollLeft
					// 0.4, and 0 sends rollLeft 0. The pitch, yaw, forwards, up and right cases
					// below split the same way.
					if (this._input > 0f)
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.rollRight, this._input);
					}
					else
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.rollLeft, -this._input);
					}
					break;
				case DriveType.Pitch:
					if (this._input > 0f)
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.pitchUp, this._input);
					}
					else
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.pitchDown, -this._input);
					}
					break;
				case DriveType.Yaw:
					if (this._input > 0f)
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.yawRight, this._input);
					}
					else
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.yawLeft, -this._input);
					}
					break;
				case DriveType.Forwards:
					if (this._input > 0f)
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.thrustForwards, this._input);
					}
					else
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.thrustForwardsReverse, -this._input);
					}
					break;
				case DriveType.Up:
					if (this._input > 0f)
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.thrustUp, this._input);
					}
					else
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.thrustUpReverse, -this._input);
					}
					break;
				case DriveType.Right:
					if (this._input > 0f)
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.thrustRight, this._input);
					}
					else
					{
						this._construct.ControlsRestricted.MakeRequest(ControlType.thrustRightReverse, -this._input);
					}
					break;
				// The A to E axes take the signed sum unchanged, like the three drive cases above.
				case DriveType.A:
					this._construct.ControlsRestricted.MakeRequest(ControlType.axisA, this._input);
					break;
				case DriveType.B:
					this._construct.ControlsRestricted.MakeRequest(ControlType.axisB, this._input);
					break;
				case DriveType.C:
					this._construct.ControlsRestricted.MakeRequest(ControlType.axisC, this._input);
					break;
				case DriveType.D:
					this._construct.ControlsRestricted.MakeRequest(ControlType.axisD, this._input);
					break;
				case DriveType.E:
					this._construct.ControlsRestricted.MakeRequest(ControlType.axisE, this._input);
					break;
				}
			}
			// A DriverType with no matching case makes no request but still returns true.
			return true;
		}

		public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
		{
			segment.Resize(1, 1);
			// The dropdown uses the shared DDM_DriveType menu. The second delegate stores the
			// chosen DriveType in DriverType.Us, which Run reads on its next pass.
			segment.AddInterpretter(new DropDown<PropulsionModule, DriveType>(this, ModdingDropDownsFtd.DDM_DriveType, (PropulsionModule i, DriveType t) => i.DriverType == t, delegate(PropulsionModule I, DriveType t)
			{
				I.DriverType.Us = t;
			}));
		}

		public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			base.PopulateStandardSegment(segment, displayer);
			// Adds the control for creating more inputs, bounded by MaxInputs of 5.
			base.CreateAddInputButton(segment, displayer);
		}
	}
}
