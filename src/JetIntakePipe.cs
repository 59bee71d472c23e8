/*
 * A pipe opening that feeds a piped intake. When a feeler reaches it, it takes its slot index from
 * the feeler and stores itself in that slot of the feeler's piped intake. The intake later
 * averages the clearance each pipe measures. Its tooltip shows clearance and the efficiency bonus.
 */
using System;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

public class JetIntakePipe : JetComponent
{
	public static ILocFile _locFile;
    public int PipeIndex;

    static JetIntakePipe()
	{
		JetIntakePipe._locFile = Loc.GetFile("CJE_IntakePipe");
	}

	protected override int ConnectionType
	{
		get
		{
			return 8;
		}
	}

	public float ClearanceFraction { get; protected set; }

	public override void FeelerFlowDown(JetFeeler feeler)
	{
		// Relies on the feeler having passed the piped intake first, since that is where
		// PipedIntake and CurrentPipeIndex are set.
		this.PipeIndex = feeler.CurrentPipeIndex;
		feeler.PipedIntake.IntakePipeOpenings[this.PipeIndex] = this;
	}

	public float GetClearance()
	{
		if (!base.LinkedUp)
		{
			return 0f;
		}
		// The measured clearance is kept, so the tooltip shows the last measurement without
		// checking placement again.
		this.ClearanceFraction = PropulsionModuleHelpers.CheckPlacement(this, CustomJetConstants.IntakeClearanceNeeded, this.Node.GoverningBlock.Type, 0, false);
		return this.ClearanceFraction;
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo techInfo = base.GetTechInfo();
		techInfo.AddSpec(JetIntakePipe._locFile.Get("TechInfo_ClearanceNeeded", "Clearance needed", true), string.Format("{0}m", Rounding.R0((float)CustomJetConstants.IntakeClearanceNeeded)));
		return techInfo;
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
		JetIntakePiped jetIntakePiped;
		if ((object)(jetIntakePiped = (this.Node.Intake as JetIntakePiped)) == null)
		{
			return;
		}
		// Tooltip values are read from whichever pipe occupies this pipe's slot in the intake.
		JetIntakePipe jetIntakePipe = jetIntakePiped.IntakePipeOpenings[this.PipeIndex];
		this.Node.GoverningBlock.AppendThrustAndFuelBar(tip, width);
		tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetIntakePipe._locFile.Format("Tip_Clearance", "Clearance: <<{0}%>>", new object[]
		{
			Rounding.R0(100f * jetIntakePipe.ClearanceFraction)
		})), Position.Instruction);
		// For the small version the shown bonus is doubled after rounding: clearance 0.5 with a
		// bonus constant of 0.1 shows R2(0.05)×2 = 0.1.
		if (this.Node.GoverningBlock.IsSmallVersion)
		{
			tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetIntakePipe._locFile.Format("Tip_EfficiencyBonus", "Intake bonus efficiency: <<+{0}>>", new object[]
			{
				Rounding.R2(jetIntakePipe.ClearanceFraction * CustomJetConstants.IntakePipeEfficiencyBonus) * 2f
			})), Position.Instruction);
			return;
		}
		tip.Add<ProTipSegment_Text>(new ProTipSegment_Text(width, JetIntakePipe._locFile.Format("Tip_EfficiencyBonus", "Intake bonus efficiency: <<+{0}>>", new object[]
		{
			Rounding.R2(jetIntakePipe.ClearanceFraction * CustomJetConstants.IntakePipeEfficiencyBonus)
		})), Position.Instruction);
	}
}
