/*
 * A breadboard block that reports the AI's primary target: whether one exists, its range, its
 * altitude and its bearing. Run reads the engagement target's position info once. When that info
 * is valid, it writes range, the y component of the position and azimuth to outputs 1 to 3, with 1
 * on output 0; otherwise it sets every output to 0. The block has no inputs and only reads AI
 * state.
 */
using System;
using SeltaVel.Ai.Targetting;
using SeltaVel.Common.Circuits;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Blocks.BreadBoards.Ai
{
	[LocalBoardComponentScraped("###Breadboards_AI_TargetInfo.Attribute_PrimaryTargetInfo", "Primary target info", "Provides info regarding the primary target of the mainframe.")]
	public class AiTargetInfo : AiBreadboardModuleInput
	{
		public override Guid ComponentTypeId { get; } = new Guid("5390bcf0-d09d-40b8-99a3-8d3752e656c6");

		public AiTargetInfo()
		{
			// Four outputs are created, for the flag, distance, altitude and bearing at indices 0
			// to 3.
			base.CreateOutput(false);
			base.CreateOutput(false);
			base.CreateOutput(false);
			base.CreateOutput(false);
			base.Height.AlterDefault(60f);
			base.Width.AlterDefault(75f);
		}

		public override string DescribeOutput(int i)
		{
			// Indices 0 to 3 have their own text, and any other index falls back to "not yet
			// assigned".
			if (i == 0)
			{
				return _locFile.Get("Return_IsThereATarget", "Is there a target? 1 if there is, otherwise 0", true);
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
				return _locFile.Get("Return_Description", "Provides the target existence, distance and altitude for the mainframe's primary target.", true);
			}
		}

		public override bool Run()
		{
			// The info is read once and reused for all four outputs, so they describe the same
			// snapshot.
			TargetPositionInfo targetPositionInfoForEngagementTarget = base._ai.GetTargetPositionInfoForEngagementTarget();
			if (targetPositionInfoForEngagementTarget.Valid)
			{
				base.AOutputs[0].SetValue<float>(1f);
				base.AOutputs[1].SetValue<float>(targetPositionInfoForEngagementTarget.Range);
				// The altitude is taken straight from Position.y, for example a target at (100,
				// 250, -40) reports 250.
				base.AOutputs[2].SetValue<float>(targetPositionInfoForEngagementTarget.Position.y);
				base.AOutputs[3].SetValue<float>(targetPositionInfoForEngagementTarget.Azimuth);
			}
			else
			{
				// With no valid target, every output, including the flag on output 0, is set to 0.
				base.AssignToOutputs<float>(0f);
			}
			// Run always returns true, because with no inputs there is nothing to wait for.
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
			// Returns "NO AI" without a node, "!" when the target info is not valid, and "NA" when
			// it is valid.
			if (this._ai == null)
			{
				return _locFile.Get("Return_NoAi", "NO AI", true);
			}
			if (!this._ai.GetTargetPositionInfoForEngagementTarget().Valid)
			{
				return "!";
			}
			return _locFile.Get("Return_Na", "NA", true);
		}

		public static ILocFile _locFile = Localisation.Loc.GetFile("Breadboards_AI_TargetInfo");
	}
}
