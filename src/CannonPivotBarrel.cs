/*
 * Pivot barrel for the cannon. Each one adds to the motor-barrel count, which the stats derivation
 * turns into faster barrel movement. Once the barrel is on a node, its tooltip name carries the
 * governing block's id.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonPivotBarrel : CannonBarrelCommon
{
	public static ILocFile _locFile;

	protected override void ApplySpecialModifiers()
	{
		base.Node.Stats.MotorBarrels++;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_OffsetsDecrease", "Increases barrel rotation speed"));
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		// Without a node, the name has no suffix.
		string specialName = _locFile.Get("SpecialName", "Pivot barrel") + ((base.Node == null) ? "" : base.Node.GoverningBlock.GetIdForName());
		tip.SetSpecial_Name(specialName, _locFile.Get("SpecialDescription", "Increases barrel rotation speed"));
	}

	static CannonPivotBarrel()
	{
		_locFile = Loc.GetFile("CRAM_PivotBarrel");
	}
}
