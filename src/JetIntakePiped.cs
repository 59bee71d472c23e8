/*
 * An intake whose clearance comes from separate pipe blocks. ItemSet sizes its slot array, and a
 * passing feeler registers the intake, clears the slots, and records the intake on the feeler so
 * that pipes reached later fill the slots. InspectFeelerBeforeDirection picks which slot the next
 * pipe takes. CheckClearance averages the pipes' clearance across all slots.
 */
using System;
using System.Linq;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

public class JetIntakePiped : JetIntakeBase
{
	public static ILocFile _locFile;

	public JetIntakePipe[] IntakePipeOpenings;

	protected float PipeClearanceSum;

	static JetIntakePiped()
	{
		JetIntakePiped._locFile = Loc.GetFile("CJE_PipedIntake");
	}

	public override void ItemSet()
	{
		base.ItemSet();
		// One slot for the small version, two otherwise; the array is recreated whenever the item
		// is set.
		int openingCount = this.item.Code.Variables.GetBool("IsSmallVersion", false) ? 1 : 2;
		this.IntakePipeOpenings = new JetIntakePipe[openingCount];
	}

	public override void InspectFeelerBeforeDirection(JetFeeler feeler, Vector3i localDirection, int index, int positionIndex)
	{
		// The index of the connection point being followed becomes the slot the next pipe fills.
		feeler.CurrentPipeIndex = positionIndex;
	}

	public override void FeelerFlowDown(JetFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		feeler.PipedIntake = this;
		// Slots are emptied on every pass so that pipes no longer connected drop out; pipes
		// reached afterwards refill them.
		for (int i = 0; i < this.IntakePipeOpenings.Length; i++)
		{
			this.IntakePipeOpenings[i] = null;
		}
	}

	public override void CheckClearance()
	{
		this.PipeClearanceSum = 0f;
		this.ClearanceFraction = 0f;
		for(int i = 0; i < IntakePipeOpenings.Length; i++)
		{
			JetIntakePipe jetIntakePipe = IntakePipeOpenings[i];
			if (jetIntakePipe != null)
			{
				PipeClearanceSum += jetIntakePipe.GetClearance();
			}
		}
		// Empty slots count as zero: with two slots and one pipe at 0.8 clearance, the average is
		// 0.4.
		ClearanceFraction = Mathf.Clamp01(PipeClearanceSum / (float)IntakePipeOpenings.Length);
	}

	protected override float MaxEfficiencyBoost
	{
		get
		{
			return CustomJetConstants.IntakePipedEfficiency;
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int width = 500;
		tip.SetSpecial_Name(this.item.DisplayName.ToString(), this.item.Description.ToString());
		if (this.Node == null)
		{
			return;
		}
		this.Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
		tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetIntakePiped._locFile.Format("Tip_IntakePipeCount", "Intake pipes: <<{0}>>", new object[]
		{
			this.IntakePipeOpenings.Count((JetIntakePipe p) => p != null)
		})), Position.Instruction);
		tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetIntakePiped._locFile.Format("Tip_Clearance", "Average intake clearance: <<{0}%>>", new object[]
		{
			Rounding.R0(100f * this.ClearanceFraction)
		})), Position.Instruction);
		tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetIntakePiped._locFile.Format("Tip_EfficiencyMultiplier", "Efficiency multiplier: <<x{0}>>", new object[]
		{
			Rounding.R2(this.ClearanceFactor)
		})), Position.Instruction);
	}
}
