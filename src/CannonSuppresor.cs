/*
 * Suppressor barrel that lowers shell speed to 0.85 of base. When special modifiers are applied,
 * it sets the node's flash effect to 0.5. Tech info lists 85% speed, 50% detection range and
 * reduced flash and sound.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonSuppresor : CannonBarrelCommon
{
	public static ILocFile _locFile;

	protected const float FlashEffect = 0.5f;

	protected override float SpeedMultiplier => 0.85f;

	protected override void ApplySpecialModifiers()
	{
		// The value is assigned, not multiplied, so several suppressors give the same 0.5 as one.
		// The stats reset puts it back to 1.
		base.Node.Stats.FlashEffect = 0.5f;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo_ReducedMuzzleVelocity", "Reduces shell speed to {0}%", Rounding.R0(SpeedMultiplier * 100f))).AddStatement(_locFile.Format("TechInfo_ReducesCRAMDetecRange", "Reduces shell detection range to {0}%", Rounding.R0(50f))).AddStatement(_locFile.Get("TechInfo_CancelsMuzzleFlash", "Reduces muzzle flash and sound"));
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		string specialName = _locFile.Get("SpecialName", "Suppressor barrel") + ((base.Node == null) ? "" : base.Node.GoverningBlock.GetIdForName());
		tip.SetSpecial_Name(specialName, _locFile.Get("SpecialDescription", "Reduces muzzle flash size and shell speed"));
	}

	static CannonSuppresor()
	{
		_locFile = Loc.GetFile("CRAM_Suppresor");
	}
}
