/*
 * Fuel tank block built on a processed-resource container. Its storage cap is the construct's
 * restricted fuel storage, and that cap supplies both the text and the fill level of the tooltip
 * bar.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;


public class FuelTank : ProcessedResourceContainer
{
	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.EnergyUsageDifferent, (IProTipSegment) new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Material fuel storage tank"), _locFile.Get("SpecialDescription", "Stores materials. Required to allow release of material as fuel to the fuel-engines and custom-jet-engine.")));
		tip.Add(_locFile.Format("Tip_CustomJetEngines", "We estimate you require a maximum of {0} materials per minute for fuel engines and custom jet engines.", new object[]{MainConstruct.GetForce().Data.ZENLELIX.MaterialsAsFuelPerMinute.ToLargeReadable()}));
		// Clamping at zero stops the bar from drawing a negative fill if the cap reports a
		// fraction below zero.
		tip.Add<ProTipSegment_BarWithTextOnIt>(new ProTipSegment_BarWithTextOnIt(Cap.Describe(), Math.Max(Cap.CapacityFraction, 0f), true), Position.FullWidth);
	}

	public override BlockTechInfo GetTechInfo()
	{
		// The extra per-minute figure scales with the array positions the block uses, e.g. a block
		// using 3 positions reports 3 times the per-unit constant.
		return base.GetTechInfo().AddStatement(_locFile.Format("TechInfo_ExtraMaterialsPerMinute", "Provides fuel engines and custom jet engines with access to an extra {0} materials per minute as fuel", new object[]{item.SizeInfo.ArrayPositionsUsed * GameConstants.MaterialAsFuelAccessibilityPerUnit}));
	}

	protected override IStorageAccessCap Cap => MainConstruct.StorageRestricted.Fuel.Cap;

	public static ILocFile _locFile = Loc.GetFile("Resources_FuelTank");
}
