/*
 * Combines the ring shield nodes of a construct into per-axis armour-class bonuses. Once a second,
 * CalcImprovement adds each formed ring's ScaledRingAreaPower to its axis. It divides each axis
 * total by the matching shell face area and maps the ratio through a 0.3 power times 12. The two
 * GetArmourClassImprovement overloads read those strengths. One blends all three axes by a hit
 * direction; the other takes the strongest axis whose shell face flag is set. Tooltips report the
 * same stored totals.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.All.Shell;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.RingShields
{
	public class RingShieldNodeSet : GovernedSetManager<RingShieldNode, RingShieldFeeler, RingShieldConnectedTypeInfo, RingShieldGenerator>
	{
		static RingShieldNodeSet()
		{
			RingShieldNodeSet._locFile = Loc.GetFile("Shields_Ring_NodeSet");
		}

		public static ILocFile _locFile;

		public RingShieldNodeSet(MainConstruct C) : base(C)
		{
			this.HookUpRefreshFunctionToAChangeListener(new Guid("90541aa6-218e-455a-bac1-cef08737084d"), 1f);
			// Registered here and removed in CleanUpFlowDown with an equal delegate.
			C.Scheduler.RegisterFor1PerSecond(new Action<ITimeStep>(this.CalcImprovement));
		}

		/// <summary>
		/// Component x is right/left, y is up/down and z is forwards/backwards, matching
		/// DescribeRing and the shell-flag lookup.
		/// </summary>
		public Vector3 RingAreas { get; private set; } = Vector3.zero;

		public Vector3 AreaVolumeScalingTerms { get; private set; } = Vector3.zero;

		public Vector3 RingStrengths { get; private set; } = Vector3.zero;

		public override RingShieldFeeler MakeFeeler(RingShieldNode node)
		{
			return new RingShieldFeeler(node);
		}

		public override RingShieldNode MakeNode(AllConstruct C, RingShieldGenerator B)
		{
			return new RingShieldNode(C, B);
		}

		/// <summary>
		/// Blends the three axis strengths by the absolute values of the normalized direction
		/// components, so both faces of an axis count.
		/// </summary>
		public float GetArmourClassImprovement(Vector3 direction)
		{
			// Unity zeroes a near-zero vector here, so a zero direction yields 0. A direction of
			// (1,1,0) with strengths (10,20,30) gives 0.707*10 + 0.707*20 ≈ 21.2.
			direction.Normalize();
			direction = new Vector3(Mathf.Abs(direction.x), Mathf.Abs(direction.y), Mathf.Abs(direction.z));
			direction.Scale(this.RingStrengths);
			return direction.x + direction.y + direction.z;
		}

		protected override void CleanUpFlowDown()
		{
			base.C.Scheduler.UnregisterFor1PerSecond(new Action<ITimeStep>(this.CalcImprovement));
		}

		private void CalcImprovement(ITimeStep dt)
		{
			Vector3 ringAreaTotals = Vector3.zero;
			for (int i = 0; i < this.NodeCount; i++)
			{
				RingShieldNode ringShieldNode = this.Nodes[i];
				if (ringShieldNode.RingFormed && ringShieldNode.RingArea > 0f)
				{
					// The enum value is used directly as the component index, so RingDirection's
					// order must match the x/y/z axis layout above.
					ringAreaTotals[(int)ringShieldNode.Direction] += ringShieldNode.ScaledRingAreaPower;
				}
			}
			this.RingAreas = ringAreaTotals;
			float frontArea = this.C.Shell.FrontArea();
			float rightArea = this.C.Shell.RightArea();
			float topArea = this.C.Shell.TopArea();
			int aliveVolume = this.C.AllBasics.GetVolumeOfFullAliveBlocksUsedIncludingSubConstructable();
			Vector3 sizeOfUsedSpace = this.C.AllBasics.GetSizeOfUsedSpace();
			// Right-face area scales the right/left axis, top the up/down axis and front the
			// forwards/backwards axis. The floor of 1 prevents division by zero.
			this.AreaVolumeScalingTerms = new Vector3(Mathf.Max(1f, rightArea), Mathf.Max(1f, topArea), Mathf.Max(1f, frontArea));
			float strengthExponent = 0.3f;
			float strengthScale = 12f;
			// A total of 1000 against a face area of 100 gives 10^0.3 * 12 ≈ 23.9. An axis with no
			// rings gives 0.
			this.RingStrengths = new Vector3(Mathf.Pow(this.RingAreas.x / this.AreaVolumeScalingTerms.x, strengthExponent) * strengthScale, Mathf.Pow(this.RingAreas.y / this.AreaVolumeScalingTerms.y, strengthExponent) * strengthScale, Mathf.Pow(this.RingAreas.z / this.AreaVolumeScalingTerms.z, strengthExponent) * strengthScale);
		}

		public void AppendToolTip(ProTip tip, RingDirection direction)
		{
			ProTipSegment_LinesOfText proTipSegment_LinesOfText = new ProTipSegment_LinesOfText(700);
			proTipSegment_LinesOfText.AddExtraLine(RingShieldNodeSet._locFile.Get("Tip_AnalysisOfFullShieldingStrength", "<b>Analysis of full shielding strength:</b>", true));
			// Indices 2, 0 and 1 follow the axis layout of RingAreas.
			proTipSegment_LinesOfText.AddExtraLine(this.DescribeRing(RingShieldNodeSet._locFile.Get("Tip_Forwards/Backwards", "Forwards/backwards", true), 2));
			proTipSegment_LinesOfText.AddExtraLine(this.DescribeRing(RingShieldNodeSet._locFile.Get("Tip_Right/Left", "Right/left", true), 0));
			proTipSegment_LinesOfText.AddExtraLine(this.DescribeRing(RingShieldNodeSet._locFile.Get("Tip_Up/Down", "Up/down", true), 1));
			tip.Add(Position.Middle, proTipSegment_LinesOfText);
		}

		private string DescribeRing(string name, int i)
		{
			if (this.RingAreas[i] > 0f)
			{
				return RingShieldNodeSet._locFile.Format("Return_TotalModifiedRingArea", "{0}: total modified ring area {1}m². Total modified vehicle area {2} m². Ring strength +{3} armour class.", new object[]
				{
					name,
					Rounding.R1(this.RingAreas[i]),
					Rounding.R0(this.AreaVolumeScalingTerms[i]),
					Rounding.R1(this.RingStrengths[i])
				});
			}
			return RingShieldNodeSet._locFile.Format("Return_NoShielding", "{0}: no shielding.", new object[]
			{
				name
			});
		}

		public float GetArmourClassImprovement(ShellFlags shellFlag)
		{
			// Returns the single strongest matching axis, not a sum. The result is 0 when no face
			// flag matches a positive strength.
			float strongest = 0f;
			if (this.RingStrengths.y > 0f)
			{
				if (ShellFlagsExtension.HasAFlagNoGarbage(shellFlag, ShellFlags.Top))
				{
					strongest = Mathf.Max(strongest, this.RingStrengths.y);
				}
				else if (ShellFlagsExtension.HasAFlagNoGarbage(shellFlag, ShellFlags.Bottom))
				{
					strongest = Mathf.Max(strongest, this.RingStrengths.y);
				}
			}
			if (this.RingStrengths.x > 0f)
			{
				if (ShellFlagsExtension.HasAFlagNoGarbage(shellFlag, ShellFlags.Right))
				{
					strongest = Mathf.Max(strongest, this.RingStrengths.x);
				}
				else if (ShellFlagsExtension.HasAFlagNoGarbage(shellFlag, ShellFlags.Left))
				{
					strongest = Mathf.Max(strongest, this.RingStrengths.x);
				}
			}
			if (this.RingStrengths.z > 0f)
			{
				if (ShellFlagsExtension.HasAFlagNoGarbage(shellFlag, ShellFlags.Front))
				{
					strongest = Mathf.Max(strongest, this.RingStrengths.z);
				}
				else if (ShellFlagsExtension.HasAFlagNoGarbage(shellFlag, ShellFlags.Back))
				{
					strongest = Mathf.Max(strongest, this.RingStrengths.z);
				}
			}
			return strongest;
		}
	}
}
