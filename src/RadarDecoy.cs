/*
 * Radar decoy block that converts its supplied power into a detection range increase while it sits
 * above water. Each power cycle, UsePower scales the target power by the fraction provided and
 * multiplies the result by 5. The construct's RadarDecoyStore, kept up to date by StateChanged,
 * lets DrawChance compare this decoy's increase with the construct's range minus the increases of
 * all decoys. The tooltip shows power, range increase and a chance for each of six directions; the
 * secondary action opens the power slider.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class RadarDecoy : PoweredDecoy
{
	public static ILocFile _locFile = Loc.GetFile("Misc_RadarDecoy");

	protected float DetectionMultiplier = 5f;

	protected float CurrentPower;

	/// <summary>
	/// World height above 0.5 counts as above water; at or below it, the decoy gives no increase.
	/// </summary>
	protected bool AboveWater => GameWorldPosition.y > 0.5f;

	public float DetectionRangeIncrease { get; private set; }

	public override void BlockStart()
	{
		base.BlockStart();
		// Starting at the target power lets the tooltip show full power before the first
		// allocation.
		CurrentPower = TargetPower.PowerUse.Us;
		// Replaces the inherited request with one typed as a radar decoy, whose per-step draw is
		// the target at start and whose only callback is UsePower.
		_powerUse = new PowerRequestRecurring(this, PowerRequestType.RadarDecoy, PriorityData.Get, PriorityData.Set)
		{
			PowerUsePerFixedStep = TargetPower.PowerUse.Us,
			fnUseAllocatedPower = UsePower
		};
	}

	protected void UsePower(IPowerRequestRecurring request)
	{
		// A zero target yields zero power rather than a scaled value. For example, a target of 200
		// with half provided gives 100 power, and above water that gives an increase of 500.
		CurrentPower = ((TargetPower.PowerUse.Us > 0f) ? (TargetPower.PowerUse.Us * request.FractionOfPowerUsePerFixedStepThatWasProvided) : 0f);
		DetectionRangeIncrease = (AboveWater ? (CurrentPower * DetectionMultiplier) : 0f);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int fontsize = 500;
		// The bar fill is the share of target power actually received; it is 0 when the target is
		// zero, which avoids dividing by it.
		float subjectiveFloat = ((TargetPower.PowerUse.Us > 0f) ? (CurrentPower / TargetPower.PowerUse.Us) : 0f);
		MainConstruct mainConstruct = MainConstruct as MainConstruct;
		float forwardRange = mainConstruct.AssessActiveRadarRange(UnityEngine.Vector3.forward);
		float backRange = mainConstruct.AssessActiveRadarRange(UnityEngine.Vector3.back);
		float rightRange = mainConstruct.AssessActiveRadarRange(UnityEngine.Vector3.right);
		float leftRange = mainConstruct.AssessActiveRadarRange(UnityEngine.Vector3.left);
		float upRange = mainConstruct.AssessActiveRadarRange(UnityEngine.Vector3.up);
		float downRange = mainConstruct.AssessActiveRadarRange(UnityEngine.Vector3.down);
		tip.Add(Position.PostMain, new ProTipSegment_BarWithTextOnIt(fontsize, _locFile.Format("Tip_TargetPowerUse", "Target power use: {0}, current power: {1}", Rounding.R0(TargetPower.PowerUse.Us), Rounding.R0(CurrentPower)), subjectiveFloat));
		tip.Add(Position.PostMain, new ProTipSegment_Text(fontsize, _locFile.Format("Tip_CurrentDetectionRangeIncrease", "Current detection range increase: {0}m", Rounding.R0(DetectionRangeIncrease))));
		// Below water, a warning replaces the direction chances because the decoy adds nothing
		// there.
		if (!AboveWater)
		{
			tip.Add(Position.PostMain, new ProTipSegment_Text(fontsize, _locFile.Format("Tip_BelowWaterline", "<color=red>Below waterline, won't function!</color>")));
		}
		else
		{
			tip.Add(Position.PostMain, new ProTipSegment_Text(fontsize, _locFile.Format("Tip_DrawRadarMissiles", "Chance to draw radar missiles from the given directions:")));
			tip.Add(Position.PostMain, new ProTipSegment_BarWithTextOnIt(fontsize, _locFile.Format("Tip_Left", "Left:   {0}%", 100f * DrawChance(rightRange)), DrawChance(rightRange)));
			tip.Add(Position.PostMain, new ProTipSegment_BarWithTextOnIt(fontsize, _locFile.Format("Tip_Right", "Right: {0}%", 100f * DrawChance(leftRange)), DrawChance(leftRange)));
			tip.Add(Position.PostMain, new ProTipSegment_BarWithTextOnIt(fontsize, _locFile.Format("Tip_Back", "Back:   {0}%", 100f * DrawChance(forwardRange)), DrawChance(forwardRange)));
			tip.Add(Position.PostMain, new ProTipSegment_BarWithTextOnIt(fontsize, _locFile.Format("Tip_Front", "Front:  {0}%", 100f * DrawChance(backRange)), DrawChance(backRange)));
			tip.Add(Position.PostMain, new ProTipSegment_BarWithTextOnIt(fontsize, _locFile.Format("Tip_Bottom", "Bottom: {0}%", 100f * DrawChance(upRange)), DrawChance(upRange)));
			tip.Add(Position.PostMain, new ProTipSegment_BarWithTextOnIt(fontsize, _locFile.Format("Tip_Top", "Top:     {0}%", 100f * DrawChance(downRange)), DrawChance(downRange)));
		}
		tip.Add(Position.PostMain, new ProTipSegment_Text(fontsize, _locFile.Format("Tip_PressQToChange", "Press <b>Q</b> to change strength")));
	}

	public float DrawChance(float constructDetectionRange)
	{
		// Sums the increases of every decoy in the store, this one included.
		float totalIncrease = MainConstruct.iBlockTypeStorage.RadarDecoyStore.Blocks.Sum((RadarDecoy I) => I.DetectionRangeIncrease);
		float baseRange = constructDetectionRange - totalIncrease;
		// Subtracting the decoys' share gives the range without decoys. With a range of 1100 and
		// 100 from decoys, a decoy giving 100 scores 2 × 100 / 1000 = 0.2, clamped to 0..1 and
		// rounded to two places.
		return Rounding.R2(Mathf.Clamp01(2f * DetectionRangeIncrease / baseRange));
	}

	public override void Secondary(Transform T)
	{
		new PoweredDecoyUi(this, _locFile.Get("WindowTitle", "Radar decoy settings"), _locFile.Get("WindowTitle_Tip", "Power use determines the effectiveness of the decoy")).ActivateGui();
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_GeneratesRadioWaves", "Generates radio waves in a pattern that attracts radar missiles"));
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Store membership follows availability, so DrawChance sums only decoys the construct
		// currently has.
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.RadarDecoyStore.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.RadarDecoyStore.Remove(this);
		}
	}
}
