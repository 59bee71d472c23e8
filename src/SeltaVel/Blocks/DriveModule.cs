/*
 * Takes exactly three board inputs and sets the construct's main, secondary and tertiary drive
 * requests from them, one input per drive. No request is set while the construct is being
 * tractored. Primary, Secondary and Tertiary return null when too few inputs exist, so Run checks
 * the input count before using each one.
 */
using System;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.ComponentTypes.Bases;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
namespace SeltaVel.Blocks
{
	[LocalBoardComponentScraped("###Breadboards_DriveModule.Attribute_Drives", "Drives", "Three inputs, representing main, secondary and tertiary drive values.")]
	public class DriveModule : BreadboardModule
	{
		public static ILocFile _locFile;
		static DriveModule()
		{
			DriveModule._locFile = Loc.GetFile("Breadboards_DriveModule");
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("51005953-da17-421e-8b82-31f31da26a25");
			}
		}

		public override string Description
		{
			get
			{
				return DriveModule._locFile.Get("Return_Description", "The first, second and third inputs will drive the respective drives of the vehicle.", true);
			}
		}

		public override int MinInputs
		{
			get
			{
				return 3;
			}
		}

		public override int MaxInputs
		{
			get
			{
				return 3;
			}
		}

		public BInput Primary
		{
			get
			{
				// Gives null rather than throwing when the input list is shorter than expected.
				if (base.BInputs.Count >= 1)
				{
					return base.BInputs[0];
				}
				return null;
			}
		}

		public BInput Secondary
		{
			get
			{
				if (base.BInputs.Count >= 2)
				{
					return base.BInputs[1];
				}
				return null;
			}
		}

		public BInput Tertiary
		{
			get
			{
				if (base.BInputs.Count >= 3)
				{
					return base.BInputs[2];
				}
				return null;
			}
		}

		public override string DescribeInput(int i)
		{
			if (i == 0)
			{
				return DriveModule._locFile.Format("Return_ThisInputSetsPrimary", "This input sets the Main/Primary drive", new object[0]);
			}
			if (i == 1)
			{
				return DriveModule._locFile.Format("Return_ThisInputSetsSecondary", "This input sets the Secondary drive", new object[0]);
			}
			// Any index other than 0 or 1, including negative or out-of-range ones, gets the
			// tertiary text.
			return DriveModule._locFile.Format("Return_ThisInputSetsTertiary", "This input sets the Tertiary drive", new object[0]);
		}

		public override string DescribeOutput(int i)
		{
			return DriveModule._locFile.Get("Return_NoOuputs", "No ouputs", true);
		}

		public override string DescribeOutputLink(int index)
		{
			return DriveModule._locFile.Get("Return_None", "None", true);
		}

		public DriveModule()
		{
			// Three inputs are created so the count matches MinInputs and MaxInputs of 3.
			base.CreateInput(false);
			base.CreateInput(false);
			base.CreateInput(false);
		}

		public override string GetString()
		{
			return DriveModule._locFile.Get("Return_Drive", "Drive", true);
		}

		public override bool Run()
		{
			// While tractored, no request is set and Run returns false; otherwise it returns true
			// even if no input was ready.
			if (!this._construct.DockingRestricted.AmIBeingTractored())
			{
				// The count check runs before the property access, so a missing input is never
				// dereferenced. An input that is not ReadyToRunOrNotLatched leaves its drive
				// request untouched on this run.
				if (base.BInputs.Count >= 1 && this.Primary.ReadyToRunOrNotLatched)
				{
					this._construct.ControlsRestricted.SetRequest(ControlType.drive, this.Primary.GetCleanFloat());
				}
				if (base.BInputs.Count >= 2 && this.Secondary.ReadyToRunOrNotLatched)
				{
					this._construct.ControlsRestricted.SetRequest(ControlType.secondaryDrive, this.Secondary.GetCleanFloat());
				}
				if (base.BInputs.Count >= 3 && this.Tertiary.ReadyToRunOrNotLatched)
				{
					this._construct.ControlsRestricted.SetRequest(ControlType.tertiaryDrive, this.Tertiary.GetCleanFloat());
				}
				return true;
			}
			return false;
		}
	}
}
