/*
 * Explosive-pellet add-on for the cannon packer. Refreshing connected-type info raises the
 * explosive material count by one. Tooltip and tech-info strings come from a localisation file
 * that the static constructor loads before any member is used.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class CannonExplosiveWarhead : CannonPackerAddon
{
	public static ILocFile _locFile;

	protected override void SpecialUpdateConnectedTypeInfo(CramConnectedTypeInfo ConnectedTypeInfo)
	{
		ConnectedTypeInfo.expMaterials++;
	}

	protected override void AppendSpecial(ProTip tip)
	{
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Explosive Pellets"), _locFile.Get("SpecialDescription", "Add explosive damage and radius to shells"));
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_EachBoxIncreasesFilling", "Increases the filling rate of explosives into the shell"));
	}

	static CannonExplosiveWarhead()
	{
		_locFile = Loc.GetFile("CRAM_ExplosiveWarhead");
	}
}
