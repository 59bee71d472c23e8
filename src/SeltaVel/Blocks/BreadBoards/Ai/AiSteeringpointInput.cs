/*
 * A read-only breadboard block that reports the AI's current steering point: whether one exists,
 * its distance, its altitude above mean sea level and its azimuth. Each Run asks the pack for the
 * selected manoeuvre and reads that manoeuvre's LastSteerPoint. If either is absent, every output
 * is set to 0, so output 0 acts as the flag telling downstream blocks whether the other values
 * hold anything. The block has no inputs and never writes to the pack.
 */
using System;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Common.Circuits;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;

namespace SeltaVel.Blocks.BreadBoards.Ai
{
	[LocalBoardComponentScraped("###Breadboards_AI_SteeringPointInput.Attribute_SteeringPointInfo", "Steering point info", "Provides info regarding the point the AI wants to steer towards.")]
	public class AiSteeringpointInput : AiBreadboardModuleInput
	{
		public override Guid ComponentTypeId { get; } = new Guid("fd68107f-ecad-4028-86fb-7e1e197f0db1");

		public AiSteeringpointInput()
		{
			// Four outputs are created, one each for indices 0 to 3, which the Describe methods
			// and Run use.
			base.CreateOutput(false);
			base.CreateOutput(false);
			base.CreateOutput(false);
			base.CreateOutput(false);
			base.Height.AlterDefault(40f);
			base.Width.AlterDefault(75f);
		}

		public override string DescribeOutput(int i)
		{
			// Indices 0 to 3 map to flag, distance, altitude and bearing. Any other index gets the
			// "not yet assigned" text.
			if (i == 0)
			{
				return _locFile.Get("Return_SteeringPoint", "Is there a steering point? 1 if there is, otherwise 0", true);
			}
			if (i == 1)
			{
				return _locFile.Get("Return_TargetDistance", "Target distance [m]", true);
			}
			if (i == 2)
			{
				return _locFile.Get("Return_TargetAltitude", "Target altitude [m]", true);
			}
			if (i == 3)
			{
				return _locFile.Get("Return_TargetBearing", "Target bearing relative to own vehicle [degrees]", true);
			}
			return _locFile.Get("Return_NotYetAssigned", "Not yet assigned to anything- always zero for now", true);
		}

		public override string DescribeOutputLink(int i)
		{
			if (i == 0)
			{
				return _locFile.Get("Return_1IfThereIs", "1 if there is, otherwise 0", true);
			}
			if (i == 1)
			{
				return _locFile.Get("Return_TargetDistance", "Target distance [m]", true);
			}
			if (i == 2)
			{
				return _locFile.Get("Return_TargetAltitude", "Target altitude [m]", true);
			}
			if (i == 3)
			{
				return _locFile.Get("Return_TargetBearing2", "Target bearing [degrees]", true);
			}
			return _locFile.Get("Return_NotYetAssigned", "Not yet assigned to anything- always zero for now", true);
		}

		public override string Description
		{
			get
			{
				return _locFile.Get("Return_Description", "Provides the existence, distance and altitude for the mainframe's next steering point.", true);
			}
		}

		/// <summary>
		/// Run has no readiness check because the block has no inputs, and it always returns true.
		/// </summary>
		public override bool Run()
		{
			IManoeuvre manoeuvre;
			base._ai.Master.Pack.GetSelectedManoeuvre(out manoeuvre);
			if (manoeuvre != null)
			{
				SteerPoint lastSteerPoint = manoeuvre.LastSteerPoint;
				// A selected manoeuvre with no steering point falls through to the zeroing path,
				// the same as having no manoeuvre at all.
				if (lastSteerPoint != null)
				{
					base.AOutputs[0].SetValue<float>(1f);
					// The distance is the length of LocalPos, for example (30, 0, 40) gives 50 m.
					base.AOutputs[1].SetValue<float>(lastSteerPoint.LocalPos.magnitude);
					base.AOutputs[2].SetValue<float>(lastSteerPoint.AltitudeAboveMeanSeaLevel);
					base.AOutputs[3].SetValue<float>(lastSteerPoint.Azimuth);
					return true;
				}
			}
			// Every output, the flag included, is set to 0.
			base.AssignToOutputs<float>(0f);
			return true;
		}

		public override int MaxOutputs
		{
			get
			{
				return 5;
			}
		}

		public override int MinOutputs
		{
			get
			{
				return 5;
			}
		}

		public override string GetString()
		{
			// The label is chosen from whether the engagement target's position info is valid, not
			// from the steering point: "NO AI" without a node, "NA" when the info is invalid, and
			// otherwise the text under key "R".
			if (this._ai == null)
			{
				return _locFile.Get("Return_NoAi", "NO AI", true);
			}
			if (!this._ai.GetTargetPositionInfoForEngagementTarget().Valid)
			{
				return _locFile.Get("Return_Na", "NA", true);
			}
			return _locFile.Get("R", "S", true);
		}

		public static ILocFile _locFile = Localisation.Loc.GetFile("Breadboards_AI_SteeringPointInput");
	}
}
