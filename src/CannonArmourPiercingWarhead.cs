/*
 * Hardener-pellet add-on for the cannon packer. Each time connected-type info is refreshed, it
 * adds one to the hardener material count. Its tooltip name and tech-info line come from a
 * localisation file that the static constructor loads before the class is first used.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonArmourPiercingWarhead : CannonPackerAddon
{
	public static ILocFile _locFile;

	protected override void SpecialUpdateConnectedTypeInfo(CramConnectedTypeInfo ConnectedTypeInfo)
	{
		// One increment per call, so the total rises by one for each time a box of this kind is
		// counted.
		ConnectedTypeInfo.hardenerMaterials++;
	}

	protected override void AppendSpecial(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Hardener Pellets"), _locFile.Get("SpecialDescription", "Add armour piercing and kinetic damage to shells"));
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_EachBoxIncreasesFilling", "Increases the filling rate of hardened material into the shell"));
	}

	static CannonArmourPiercingWarhead()
	{
		_locFile = Loc.GetFile("CRAM_ArmourPiercingWarhead");
	}
}
