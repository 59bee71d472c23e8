/*
 * A standard CRAM barrel segment: it uses the common barrel behaviour but adds 1 to the effective
 * barrel length and reports an accuracy note.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class CannonBarrel : CannonBarrelCommon
{
	public static ILocFile _locFile;

	protected override float EffectiveLength => 1f;

	public CannonBarrel() {
	}

	static CannonBarrel() {
		_locFile = Loc.GetFile("CRAM_Barrel");
	}


	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_AccuracyMod", "Counts as 2 barrels for determining accuracy"));
	}
}
