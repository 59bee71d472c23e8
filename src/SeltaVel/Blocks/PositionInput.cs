/*
 * Outputs the construct's CentreOfMass as a Vector3 on each Run, or the zero vector until
 * BreadBoard.RunBoard has set a construct. The component has exactly one output and no extra
 * editor controls.
 */
using System;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.ComponentTypes.Bases;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
namespace SeltaVel.Blocks
{
	[LocalBoardComponentScraped("###Breadboards_PositionInput.Attribute_Position", "Position", "Your vehicle's position in the world is output.")]
	public class PositionInput : BreadboardModuleInput
	{
		public static ILocFile _locFile;
		static PositionInput()
		{
			PositionInput._locFile = Loc.GetFile("Breadboards_PositionInput");
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("e20d6a3a-c0b9-4665-8749-7a85c40afabe");
			}
		}

		public override string Description
		{
			get
			{
				return PositionInput._locFile.Get("String_Description", "Outputs the position of the vehicle to all connected outputs.", true);
			}
		}

		public PositionInput()
		{
			this.Width.AlterDefault(50f);
			this.CreateOutput(false);
		}

		public override string GetString()
		{
			// The Vector3 is formatted into "{0}m", so the text is the vector's string form
			// followed by "m".
			return PositionInput._locFile.Format("Return_M", "{0}m", new object[]
			{
				this.Pos()
			});
		}

		public override string DescribeOutput(int i)
		{
			return PositionInput._locFile.Get("Return_VehiclePositionIsOutput", "The vehicle position is output here as a vector in meters", true);
		}

		public override bool Run()
		{
			// Returns true whether or not a construct is set.
			base.AssignToOutputs<Vector3>(this.Pos());
			return true;
		}

		private Vector3 Pos()
		{
			if (this._construct == null)
			{
				// Before SetConstruct has been called, or with a null construct, the output is
				// (0,0,0).
				return default(Vector3);
			}
			return this._construct.CentreOfMass;
		}

		public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
		{
			base.PopulateStandardSegment(segment, displayer);
			base.CreateAddOutputButton(segment, displayer);
		}

		public override string DescribeOutputLink(int index)
		{
			return PositionInput._locFile.Get("Return_OurPosition", "Our position [m]", true);
		}

		public override int MaxOutputs
		{
			get
			{
				// MaxOutputs and MinOutputs are both 1, so the output count stays at one.
				return 1;
			}
		}

		public override int MinOutputs
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Left empty, so this component adds nothing beyond the standard segment.
		/// </summary>
		public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
		{
		}
	}
}
