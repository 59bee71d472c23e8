/*
 * Recoil-reducer barrel that overrides the base multipliers to 0.75 for recoil and 0.95 for shell
 * speed. Its tech info prints these as whole percentages, and its tooltip name carries the
 * governing block's id when a node is present.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonRecoilReducer : CannonBarrelCommon
{
	public static ILocFile _locFile;

	protected override float RecoilMultiplier => 0.75f;

	protected override float SpeedMultiplier => 0.95f;

	public override BlockTechInfo GetTechInfo()
	{
		// 0.75 × 100 rounds to 75, so the lines read "Reduces recoil to 75%" and "Reduces shell
		// speed to 95%".
		return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo_ReducedRecoil", "Reduces recoil to {0}%", Rounding.R0(RecoilMultiplier * 100f))).AddStatement(_locFile.Format("TechInfo_ReducedMuzzleVelocity", "Reduces shell speed to {0}%", Rounding.R0(SpeedMultiplier * 100f)));
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		string specialName = _locFile.Get("SpecialName", "Recoil reducer barrel") + ((base.Node == null) ? "" : base.Node.GoverningBlock.GetIdForName());
		tip.SetSpecial_Name(specialName, _locFile.Get("SpecialDescription", "Reduces the recoil, but reduces the speed of the projectile as well."));
	}

	static CannonRecoilReducer()
	{
		_locFile = Loc.GetFile("CRAM_RecoilReducer");
	}
}
